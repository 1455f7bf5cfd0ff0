using Avvio;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>
    /// The setting's flying objects: the level the start loads makes those its setting's asset lists, and a static one
    /// shows its setting's object near the player's hand and hides it once the hand has gone past its distance.
    /// </summary>
    public class OggettoVolanteTest : TestMotore
    {
        [Fact]
        public void LOggettoStaticoAppareVicinoAllaManoESparisceOltreLaDistanza()
        {
            Scena.Prepara();
            Controller controller = Scena.CostruisciPrimaScena();
            controller.impostazioniDebug.saltaIntroAStoria = true;
            Assert.True(Motore.EseguiFinche(() => GameObject.Find("ControllerLivello") != null, 5f));
            Giocatore giocatore = GameObject.Find("ControllerLivello").GetComponent<ControllerLivello>().giocatore;
            Assert.True(Motore.EseguiFinche(() => giocatore.canTap, 5f));

            OggettoVolante volante = Object.FindObjectOfType<OggettoVolante>();
            Assert.Same(giocatore.manoDestra.transform, volante.manoGiocatore);
            GameObject mongolfiera = volante.listaOggettiSpawnati[0].oggettoSpawnato;
            Assert.True(mongolfiera.activeSelf);

            // Climbing: the balloon stays while the hand is within 60 units, and goes once it is farther.
            bool oltreLoSpawn = false;
            while (!giocatore.vinto && mongolfiera.activeSelf)
            {
                float distanza = Vector3.Distance(giocatore.manoDestra.transform.position, volante.transform.position);
                Assert.True(distanza <= 60f);
                oltreLoSpawn |= distanza > 30f;
                EventSystem.Premi(GameObject.Find("InputGiocatore"), new Vector2(500, 500));
                Motore.Passo();
                EventSystem.Trascina(new Vector2(500, 700));
                Motore.Passo();
                EventSystem.Rilascia();
                Assert.True(Motore.EseguiFinche(() => giocatore.canTap, 3f));
                Motore.Esegui(0.05f);
            }
            Assert.True(oltreLoSpawn);
            Assert.False(mongolfiera.activeSelf);
            Assert.True(Vector3.Distance(giocatore.manoDestra.transform.position, volante.transform.position) > 60f);
            Assert.Equal(0, Motore.Errori);
        }
    }
}
