using Avvio;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>
    /// The story tutorial as the program plays it: the tutorial level loaded by the Controller, its rung events
    /// showing their steps on the level's tutorial panel.
    /// </summary>
    public class TutorialStoryTest : TestMotore
    {
        Giocatore giocatore;
        Tutorial tutorial;

        void SwipeEAtterra(Vector2 direzione)
        {
            Swipe(direzione);
            // Until the hands land, or a step shows and holds them.
            Motore.EseguiFinche(() => giocatore.canTap || tutorial.canvasGroup.alpha == 1f, 3f);
            Motore.Esegui(0.05f);
        }

        [Fact]
        public void OgniPassoCompareAlSuoPioloBloccaIlGiocatoreEProsegueColTocco()
        {
            Scena.Prepara();
            Controller controller = Scena.CostruisciPrimaScena();
            Assert.True(Motore.EseguiFinche(() => GameObject.Find("ControllerMenu") != null, 5f));
            Motore.Esegui(0.5f);
            controller.CaricaLivelloInRam("Livello_Tutorial");
            Assert.True(Motore.EseguiFinche(() => GameObject.Find("ControllerLivello") != null, 5f));
            ControllerLivello livello = GameObject.Find("ControllerLivello").GetComponent<ControllerLivello>();
            giocatore = livello.giocatore;
            tutorial = livello.tutorial;

            // Hidden during the countdown and until the player, from the floor, passes the first event's rung.
            Assert.True(Motore.EseguiFinche(() => livello.partitaIniziata, 5f));
            Motore.Esegui(0.1f);
            Assert.Equal(0f, tutorial.canvasGroup.alpha);
            SwipeEAtterra(Vector2.up);
            Assert.Equal(1f, tutorial.canvasGroup.alpha);
            Assert.Equal(Resources.Load<StringaTradotta>("Traduzioni/TutorialSalta").GetStringaTradotta(), tutorial.scritta.text);

            // The player is held on the step's moves: a swipe moves nothing, the step stays.
            Assert.True(giocatore.mosseConsentite.saltaAttivo && !giocatore.mosseConsentite.scambiaManiAttivo);
            SwipeEAtterra(Vector2.up);
            Motore.Esegui(1f);
            Assert.Equal(livello.pioli[1].transform.position.y, giocatore.manoDestra.transform.position.y, 3);
            Assert.Equal(1f, tutorial.canvasGroup.alpha);

            // The tap it waits for closes the step and is played: the lower hand jumps over the other.
            EventSystem.Premi(GameObject.Find("InputGiocatore"), new Vector2(500, 500));
            Motore.Passo();
            EventSystem.Rilascia();
            Assert.True(Motore.EseguiFinche(() => giocatore.canTap, 3f));
            Assert.Equal(0f, tutorial.canvasGroup.alpha);
            Assert.Equal(livello.pioli[3].transform.position.y, giocatore.manoDestra.transform.position.y, 3);
            Assert.True(giocatore.canTap);

            // Climbing past rung 5 shows the second step once; its skip button closes it and frees the player.
            for (int i = 0; i < 3; i++) SwipeEAtterra(Vector2.up);
            Assert.Equal(1f, tutorial.canvasGroup.alpha);
            Assert.Equal(Resources.Load<StringaTradotta>("Traduzioni/TutorialCombo").GetStringaTradotta(), tutorial.scritta.text);
            Assert.False(giocatore.canTap);
            EventSystem.Clicca(tutorial.bottoneSkipTutorial.gameObject, Vector2.zero);
            Motore.Passo();
            Assert.Equal(0f, tutorial.canvasGroup.alpha);
            Assert.True(giocatore.canTap);
            Assert.All(livello.eventiPiolo, evento => Assert.True(evento.isConsumato));
            Assert.Equal(0, Motore.Errori);
        }
    }
}
