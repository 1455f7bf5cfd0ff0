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

        /// <summary>The menu of that card of the main menu, swiped to and tapped.</summary>
        static MenuInterfaccia Entra(ControllerMenu controllerMenu, TipoMenu tipo)
        {
            MenuMain main = (MenuMain)controllerMenu.PrendiMenu(TipoMenu.Main);
            Assert.True(Motore.EseguiFinche(() => main.carosello.inizializzato, 1f));
            ScorriETocca(main.carosello, main.datiSchedeCarosello.FindIndex(d => d.destinazione == tipo));
            return controllerMenu.PrendiMenu(tipo);
        }

        /// <summary>The mode menu's play button pressed, past the countdown.</summary>
        void Gioca(MenuInterfaccia menu)
        {
            EventSystem.Clicca(menu.transform.Find("Play").gameObject, Vector2.zero);
            Assert.True(Motore.EseguiFinche(() => GameObject.Find("ControllerLivello") != null, 5f));
            livello = GameObject.Find("ControllerLivello").GetComponent<ControllerLivello>();
            giocatore = livello.giocatore;
            ContoAllaRovescia();
            Assert.True(Motore.EseguiFinche(() => giocatore.canTap, 5f));
        }

        /// <summary>The countdown shows 3, 2 and 1, one at a time.</summary>
        void ContoAllaRovescia()
        {
            TimerCooldown timer = livello.timerCooldown;
            GameObject[] scritte = { timer.scrittaTre.gameObject, timer.scrittaDue.gameObject, timer.scrittaUno.gameObject };
            foreach (GameObject scritta in scritte)
            {
                Assert.True(Motore.EseguiFinche(() => scritta.activeSelf, 2f));
                Assert.Single(scritte, s => s.activeSelf);
            }
        }

        void SwipeEAtterra(Vector2 direzione)
        {
            Swipe(direzione);
            Assert.True(Motore.EseguiFinche(() => giocatore.canTap || giocatore.isMorto, 3f));
            Motore.Esegui(0.05f);
        }

        [Fact]
        public void LArcadeFinisceAllaMorteMostraPunteggioERecordESiRinasceConLaPubblicita()
        {
            ControllerMenu controllerMenu = AvviaFinoAlMenu(out controller);
            controller.salvataggio.recordArcade = 50;
            MenuArcade arcade = (MenuArcade)Entra(controllerMenu, TipoMenu.Arcade);
            Assert.Equal("50", arcade.scrittaPunteggio.text);
            Gioca(arcade);

            // The setting's easiest pieces make the first block; the first rungs are made plain to climb them.
            Assert.Equal(Risorse.PrendiAssetAmbientazione(Ambientazione.Cielo).pezziArcadeDifficoltaMinima.lunghezzaDesiderata, livello.pioli.Length);
            for (int i = 0; i < livello.pioli.Length; i++) livello.pioli[i].Inizializza(livello, new DatiPiolo { tipo = TipoPiolo.Normale });
            for (int i = 0; i < 10; i++) SwipeEAtterra(Vector2.up);

            // Near the top the next block of the hardest pieces is added, with the balloon of the next day at its base.
            Assert.Equal(40, livello.pioli.Length);
            CheckPointArcade palloncino = Object.FindObjectOfType<CheckPointArcade>();
            Assert.Equal(livello.pioli[20].transform.position, palloncino.transform.position);
            Assert.Equal("1 Giorno", palloncino.scrittaMetriPercorsi.text);

            SwipeEAtterra(Vector2.left);
            Assert.True(Motore.EseguiFinche(() => livello.menuPostArcade.gameObject.activeSelf, 5f));
            Motore.Esegui(0.5f);

            Assert.Equal(10, livello.risultatiArcade.metriPercorsi);
            Assert.Equal("10", livello.menuPostArcade.scrittaPunteggio.text);
            Assert.Equal("" + controller.salvataggio.recordArcade, livello.menuPostArcade.scrittaPunteggioRecord.text);
            Assert.Equal("50", livello.menuPostArcade.scrittaPunteggioRecord.text);
            Assert.True(livello.menuPostArcade.modaleRewardedAd.gameObject.activeSelf);

            // The rewarded ad revives the run at the checkpoint, with the game back on screen.
            EventSystem.Clicca(livello.menuPostArcade.modaleRewardedAd.transform.Find("BottoneSi").gameObject, Vector2.zero);
            ContoAllaRovescia();
            Assert.True(Motore.EseguiFinche(() => !giocatore.isMorto && giocatore.canTap, 8f));
            Assert.False(livello.menuPostArcade.gameObject.activeSelf);
            Assert.True(livello.interfaccia.bloccoGioco.activeSelf);
            Assert.Same(livello.pioli[10], livello.checkpointAttuale);

            // A second fall opens the screen again with the new score.
            SwipeEAtterra(Vector2.up);
            SwipeEAtterra(Vector2.left);
            Assert.True(Motore.EseguiFinche(() => livello.menuPostArcade.gameObject.activeSelf, 5f));
            Motore.Esegui(0.5f);
            Assert.Equal("11", livello.menuPostArcade.scrittaPunteggio.text);
            Assert.Equal(0, Motore.Errori);
        }

        [Fact]
        public void LaRaceDelGiornoArrivaInCimaEMostraTempoEIlMiglioreDelSalvataggio()
        {
            ControllerMenu controllerMenu = AvviaFinoAlMenu(out controller);
            int giorno = (int)System.DateTime.Now.DayOfWeek.ConvertiGiornoSettimana();
            controller.salvataggio.recordRace[giorno] = 60;
            // The day's board holds a slower time from an earlier race.
            string classifica = controller.DaGiornoALeaderboard(giorno + 1);
            EasyMobile.GameServices.ReportScore(90, classifica);
            MenuRace menu = (MenuRace)Entra(controllerMenu, TipoMenu.Race);
            // The round button shows the service's leaderboards (a board a weekday: all of them).
            Assert.True(EventSystem.Clicca(menu.bottoneLeaderboard.gameObject, Vector2.zero));
            Assert.Equal("Leaderboard", EasyMobile.GameServices.SchermateMostrate[0]);
            Gioca(menu);
            Assert.Equal(menu.linkVideo[0], menu.playerVideo.url);

            SaliInCima(livello);
            Assert.False(livello.menuPostRace.gameObject.activeSelf);
            // At the top a long press hangs the lower hand on the last rung too: the race is over.
            PressioneLunga();
            Assert.True(Motore.EseguiFinche(() => livello.menuPostRace.gameObject.activeSelf, 3f));
            Motore.Esegui(1.5f);

            Assert.True(livello.risultatiRace.tempoOttenuto > 60);
            Assert.Equal(livello.risultatiRace.tempoOttenuto.ConvertiInStringaRecordCorsa(), livello.menuPostRace.scrittaTempo.text);
            Assert.Equal(60, controller.salvataggio.recordRace[giorno]);
            Assert.Contains("\"" + classifica + "\": 60", System.IO.File.ReadAllText(System.IO.Path.Combine(EasyMobile.GameServices.Cartella, "Profilo.json")));
            Assert.Equal(60.ConvertiInStringaRecordCorsa(), livello.menuPostRace.scrittaTempoMigliore.text);
            Assert.True(livello.menuPostRace.bloccoYourBest.activeSelf);
            Assert.True(EventSystem.Clicca(livello.menuPostRace.bottoneLeaderboard.gameObject, Vector2.zero));
            Assert.Equal(2, EasyMobile.GameServices.SchermateMostrate.Count);
            Assert.Equal(0, Motore.Errori);
        }

        [Fact]
        public void LaStorySiApreSulLivelloDaGiocareELoScorrimentoOIlTapCambiaLivello()
        {
            ControllerMenu controllerMenu = AvviaFinoAlMenu(out controller);
            controller.salvataggio.listaProgressoLivelli[0].isDone = true;
            MenuStory menu = (MenuStory)Entra(controllerMenu, TipoMenu.Story);
            Motore.Esegui(1f);
            SchedaCaroselloStory[] schede = menu.carosello.blocco.GetComponentsInChildren<SchedaCaroselloStory>(true);
            Assert.Equal(controller.listaLivelli.Length, schede.Length);

            // The story select opens on the level to play, the second; a swipe brings the first level to the centre.
            Assert.Equal(1, menu.carosello.numeroInFocus);
            Scorri(menu.carosello, 0);

            // A tap on the card beside it brings it to the centre; the locked third card takes no tap; a second tap plays.
            EventSystem.Clicca(schede[1].gameObject, Vector2.zero);
            Motore.Esegui(1f);
            Assert.Equal(1, menu.carosello.numeroInFocus);
            EventSystem.Clicca(schede[2].gameObject, Vector2.zero);
            Motore.Esegui(1f);
            Assert.Equal(1, menu.carosello.numeroInFocus);
            Assert.Null(GameObject.Find("ControllerLivello"));
            EventSystem.Clicca(schede[1].gameObject, Vector2.zero);
            Assert.True(Motore.EseguiFinche(() => GameObject.Find("ControllerLivello") != null, 5f));
            Assert.Same(schede[1].datiLivello, GameObject.Find("ControllerLivello").GetComponent<ControllerLivello>().livello);
            Assert.Equal(0, Motore.Errori);
        }

        [Fact]
        public void UnTapSuUnaSchedaPiuLontanaLaPortaInCentro()
        {
            ControllerMenu controllerMenu = AvviaFinoAlMenu(out controller);
            for (int i = 0; i < 3; i++) controller.salvataggio.listaProgressoLivelli[i].isDone = true;
            MenuStory menu = (MenuStory)Entra(controllerMenu, TipoMenu.Story);
            Motore.Esegui(1f);
            SchedaCaroselloStory[] schede = menu.carosello.blocco.GetComponentsInChildren<SchedaCaroselloStory>(true);
            Scorri(menu.carosello, 2);

            // A tap on the first card, two to the left of the third, brings the first to the centre.
            EventSystem.Clicca(schede[0].gameObject, Vector2.zero);
            Motore.Esegui(1.5f);
            Assert.Equal(0, menu.carosello.numeroInFocus);

            // A tap on the fourth card, three to the right, brings the fourth there; no level starts.
            EventSystem.Clicca(schede[3].gameObject, Vector2.zero);
            Motore.Esegui(1.5f);
            Assert.Equal(3, menu.carosello.numeroInFocus);
            Assert.Null(GameObject.Find("ControllerLivello"));
            Assert.Equal(0, Motore.Errori);
        }

        [Fact]
        public void UnTapOUnoScorrimentoMentreArrivanoLeSchedeStoryNonDannoErrori()
        {
            ControllerMenu controllerMenu = AvviaFinoAlMenu(out controller);
            MenuMain main = (MenuMain)controllerMenu.PrendiMenu(TipoMenu.Main);
            Assert.True(Motore.EseguiFinche(() => main.carosello.inizializzato, 1f));
            int story = main.datiSchedeCarosello.FindIndex(d => d.destinazione == TipoMenu.Story);
            Scorri(main.carosello, story);
            EventSystem.Clicca(main.carosello.listaSchede[story].GetComponentInChildren<Bottone>().gameObject, new Vector2(540, 900), 0);
            MenuStory menu = (MenuStory)controllerMenu.PrendiMenu(TipoMenu.Story);
            Assert.True(Motore.EseguiFinche(() => menu.carosello.listaSchede.Count > 0, 2f));

            // While the cards still come in, a tap on the level card and a drag on the touch area move nothing.
            Assert.False(menu.carosello.inizializzato);
            Assert.True(EventSystem.Clicca(menu.carosello.listaSchede[0].GetComponentInChildren<Bottone>().gameObject, new Vector2(540, 900), 0));
            GameObject area = menu.carosello.transform.Find("AreaTocco").gameObject;
            EventSystem.Premi(area, new Vector2(540, 900), 0);
            Motore.Passo();
            EventSystem.Trascina(new Vector2(300, 900), 0);
            Motore.Passo();
            EventSystem.Rilascia(0);
            Motore.Passo();
            Assert.False(menu.carosello.inizializzato);

            Assert.True(Motore.EseguiFinche(() => menu.carosello.inizializzato, 2f));
            Motore.Esegui(1f);
            Assert.Equal(0, Motore.Errori);
            Assert.Equal(controller.salvataggio.PrendiLivelloDaGiocare() - 1, menu.carosello.numeroInFocus);
            SchedaCaroselloStory scheda = menu.carosello.listaSchede[menu.carosello.numeroInFocus].GetComponentInChildren<SchedaCaroselloStory>();
            EventSystem.Clicca(scheda.gameObject, Vector2.zero);
            Assert.True(Motore.EseguiFinche(() => GameObject.Find("ControllerLivello") != null, 5f));
            Assert.Same(scheda.datiLivello, GameObject.Find("ControllerLivello").GetComponent<ControllerLivello>().livello);
        }
    }
}
