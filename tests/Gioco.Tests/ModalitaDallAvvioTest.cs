using Avvio;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>
    /// Arcade and race as the program runs them: entered from the menu scene, played to their end, and their result
    /// screens showing what the save then holds.
    /// </summary>
    public class ModalitaDallAvvioTest : TestMotore
    {
        Controller controller;
        ControllerLivello livello;
        Giocatore giocatore;

        /// <summary>The start up to the menu scene.</summary>
        ControllerMenu Avvia()
        {
            Scena.Prepara();
            controller = Scena.CostruisciPrimaScena();
            Assert.True(Motore.EseguiFinche(() => GameObject.Find("ControllerMenu") != null, 5f));
            return GameObject.Find("ControllerMenu").GetComponent<ControllerMenu>();
        }

        /// <summary>The mode's menu entered from the main menu, its play button pressed, past the countdown.</summary>
        MenuInterfaccia EntraEGioca(ControllerMenu controllerMenu, TipoMenu tipo)
        {
            controllerMenu.CambiaMenu(tipo);
            Motore.Esegui(0.5f);
            MenuInterfaccia menu = controllerMenu.PrendiMenu(tipo);
            EventSystem.Clicca(menu.transform.Find("Play").gameObject, Vector2.zero);
            Assert.True(Motore.EseguiFinche(() => GameObject.Find("ControllerLivello") != null, 5f));
            livello = GameObject.Find("ControllerLivello").GetComponent<ControllerLivello>();
            giocatore = livello.giocatore;
            Assert.True(Motore.EseguiFinche(() => giocatore.canTap, 5f));
            return menu;
        }

        void Swipe(Vector2 direzione)
        {
            GameObject schermo = GameObject.Find("InputGiocatore");
            EventSystem.Premi(schermo, new Vector2(500, 500));
            Motore.Passo();
            EventSystem.Trascina(new Vector2(500, 500) + direzione * 200);
            Motore.Passo();
            EventSystem.Rilascia();
            Assert.True(Motore.EseguiFinche(() => giocatore.canTap || giocatore.isMorto, 3f));
            Motore.Esegui(0.05f);
        }

        [Fact]
        public void LArcadeFinisceAllaMorteMostraPunteggioERecordESiRinasceConLaPubblicita()
        {
            ControllerMenu controllerMenu = Avvia();
            controller.salvataggio.recordArcade = 50;
            controllerMenu.CambiaMenu(TipoMenu.Arcade);
            Motore.Esegui(0.5f);
            Assert.Equal("50", ((MenuArcade)controllerMenu.PrendiMenu(TipoMenu.Arcade)).scrittaPunteggio.text);
            EntraEGioca(controllerMenu, TipoMenu.Arcade);

            // The setting's easiest pieces make the first block; the first rungs are made plain to climb them.
            Assert.Equal(Risorse.PrendiAssetAmbientazione(Ambientazione.Cielo).pezziArcadeDifficoltaMinima.lunghezzaDesiderata, livello.pioli.Length);
            for (int i = 0; i < 6; i++) livello.pioli[i].Inizializza(livello, new DatiPiolo { tipo = TipoPiolo.Normale });
            Swipe(Vector2.up);
            Swipe(Vector2.up);
            Swipe(Vector2.left);
            Assert.True(Motore.EseguiFinche(() => livello.menuPostArcade.gameObject.activeSelf, 5f));
            Motore.Esegui(0.5f);

            Assert.Equal(2, livello.risultatiArcade.metriPercorsi);
            Assert.Equal("2", livello.menuPostArcade.scrittaPunteggio.text);
            Assert.Equal("" + controller.salvataggio.recordArcade, livello.menuPostArcade.scrittaPunteggioRecord.text);
            Assert.Equal("50", livello.menuPostArcade.scrittaPunteggioRecord.text);
            Assert.True(livello.menuPostArcade.modaleRewardedAd.gameObject.activeSelf);

            // The rewarded ad revives the run at the checkpoint, with the game back on screen.
            EventSystem.Clicca(livello.menuPostArcade.modaleRewardedAd.transform.Find("BottoneSi").gameObject, Vector2.zero);
            Assert.True(Motore.EseguiFinche(() => !giocatore.isMorto && giocatore.canTap, 8f));
            Assert.False(livello.menuPostArcade.gameObject.activeSelf);
            Assert.True(livello.interfaccia.bloccoGioco.activeSelf);
            Assert.Same(livello.pioli[2], livello.checkpointAttuale);
            Assert.Equal(0, Motore.Errori);
        }
    }
}
