using UnityEngine;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>The carousel on its own: a row of one card, and the cards its spawner lays out in its block and clears again.</summary>
    public class GestoreCaroselloTest : TestMotore
    {
        [Fact]
        public void UnCaroselloDiUnaSchedaDaAllaSchedaLaScalaDellaCurva()
        {
            GestoreCarosello carosello = new GameObject("Carosello").AddComponent<GestoreCarosello>();
            carosello.blocco = new GameObject("Blocco").transform;
            carosello.blocco.SetParent(carosello.transform);
            carosello.curvaIngrandimento = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            GameObject scheda = new GameObject("Scheda");
            GameObject grafica = new GameObject("Grafica");
            grafica.transform.SetParent(scheda.transform);
            grafica.AddComponent<SchedaCaroselloMain>().bottone = grafica.AddComponent<Bottone>();

            // One card, added and built as the main menu builds its row: no row to measure, so the card takes the
            // curve's value at 0, the smallest scale, and the focus.
            carosello.AggiungiScheda(scheda);
            carosello.CreaCarosello();
            Motore.Passo();
            Assert.True(carosello.inizializzato);
            Assert.Equal(0.8f, scheda.transform.localScale.x, 3);
            Assert.True(grafica.GetComponent<SchedaCaroselloMain>().isInFocus);
        }

        [Fact]
        public void CancellaCaroselloTogliTutteLeSchedeCreate()
        {
            GestoreCarosello carosello = new GameObject("Carosello").AddComponent<GestoreCarosello>();
            carosello.blocco = new GameObject("Blocco").transform;
            carosello.blocco.SetParent(carosello.transform);
            GameObject prefab = new GameObject("Opzione");
            new GameObject("Grafica").transform.SetParent(prefab.transform);

            carosello.SpawnaContenutiCarosello(prefab, 3, 2f, 1);
            Motore.Passo();
            Assert.Equal(3, carosello.blocco.childCount);

            // Destroy takes effect at the end of the frame: by then every card is gone, not only the first.
            carosello.CancellaCarosello();
            Motore.Passo();
            Assert.Equal(0, carosello.blocco.childCount);
        }
    }
}
