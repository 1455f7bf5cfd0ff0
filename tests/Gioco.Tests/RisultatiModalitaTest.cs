/*
 * Builds the controller, level controller and result screens by hand, with their Start methods
 * skipped, and checks what the arcade and race end screens show. Arcade results come from
 * Controller.NuovoPunteggioArcade measured against a saved record. Race results come from
 * NuovoTempoRace or from ControllerLivello.FineRace, which writes the time into today's slot of
 * the save. Each screen is activated and run before its texts, blocks and revive dialog are read.
 * One test moves the player past an arcade checkpoint and checks its label, where its particles
 * attach and its removal.
 */
using TMPro;
using UnityEngine;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>
    /// The arcade and race ends and their result screens: score or time, record or best as the save holds them, revive offer.
    /// </summary>
    public class RisultatiModalitaTest : TestMotore
    {
        private static Controller NuovoController()
        {
            GameObject oggetto = new GameObject("Controller");
            Controller controller = oggetto.AddComponent<Controller>();
            // The controller is disabled so its Start is skipped. The save, managers and debug
            // settings are set by hand instead.
            controller.enabled = false;
            controller.nomeSalvataggio = "salvataggio";
            controller.salvataggio = new Controller.SalvataggioClimbTheLadder();
            controller.achievementManager = oggetto.AddComponent<AchievementManager>();
            controller.dailyRewardManager = oggetto.AddComponent<DailyRewardManager>();
            controller.impostazioniDebug = new ImpostazioniDebug();
            controller.adManager = oggetto.AddComponent<AdManager>();
            new GameObject("AudioManager").AddComponent<AudioManager>();
            new GameObject("MusicManager").AddComponent<MusicManager>();
            return controller;
        }

        /// <summary>The level controller the result screens look up by name (its Start left out).</summary>
        private static ControllerLivello NuovoControllerLivello()
        {
            ControllerLivello controllerLivello = new GameObject("ControllerLivello").AddComponent<ControllerLivello>();
            controllerLivello.enabled = false;
            return controllerLivello;
        }

        private static T Nuovo<T>(string nome) where T : Component
        {
            return new GameObject(nome).AddComponent<T>();
        }

        private static MenuPostArcade NuovoMenuPostArcade()
        {
            GameObject oggetto = new GameObject("MenuPostArcade");
            // The screen stays inactive until each test has filled in the results, which it reads
            // only once activated.
            oggetto.SetActive(false);
            MenuPostArcade menu = oggetto.AddComponent<MenuPostArcade>();
            menu.scrittaPunteggio = Nuovo<TextMeshProUGUI>("Punteggio");
            menu.scrittaPunteggioRecord = Nuovo<TextMeshProUGUI>("Record");
            menu.gruppoPunteggio = new GameObject("GruppoPunteggio");
            menu.bloccoNewRecord = Nuovo<Transizione>("NewRecord");
            menu.bloccoYourBest = Nuovo<Transizione>("YourBest");
            // Both record blocks start hidden. The tests then expect exactly the block that fits
            // the result to be shown.
            menu.bloccoNewRecord.gameObject.SetActive(false);
            menu.bloccoYourBest.gameObject.SetActive(false);
            menu.particelleNewRecord = Nuovo<ParticleSystem>("Particelle");
            menu.gruppoInferiore = Nuovo<Transizione>("Inferiore");
            menu.gruppoSuperiore = Nuovo<Transizione>("Superiore");
            menu.modaleRewardedAd = Nuovo<Modale>("ModaleRinasci");
            // The revive dialog starts hidden and must be open after a run that sets no record.
            menu.modaleRewardedAd.gameObject.SetActive(false);
            menu.modaleRewardedAd.scrittaTitolo = Nuovo<TextMeshProUGUI>("Titolo");
            menu.modaleRewardedAd.scrittaSottotitolo = Nuovo<TextMeshProUGUI>("Sottotitolo");
            menu.modaleRewardedAd.scrittaBottoneSi = Nuovo<TextMeshProUGUI>("Si");
            menu.modaleRewardedAd.scrittaBottoneNo = Nuovo<TextMeshProUGUI>("No");
            menu.modaleRewardedAd.iconaSi = Nuovo<UnityEngine.UI.Image>("Icona");
            menu.datiModaleRinasci = ScriptableObject.CreateInstance<DatiModale>();
            // One empty translation asset serves as all four dialog texts. These tests check only
            // whether the dialog is visible, not what it says.
            menu.datiModaleRinasci.titolo = menu.datiModaleRinasci.sottotitolo = menu.datiModaleRinasci.si = menu.datiModaleRinasci.no = ScriptableObject.CreateInstance<StringaTradotta>();
            menu.polaroid = NuovaPolaroid();
            return menu;
        }

        [Fact]
        public void DopoUnaCorsaArcadeSenzaRecordSiVedonoPunteggioERecordESiOffreLaRinascita()
        {
            Controller controller = NuovoController();
            // A score of 12 against a record of 30 is not a record. The texts must read 12 and 30,
            // and the Your Best block must be shown.
            controller.salvataggio.recordArcade = 30;
            ControllerLivello controllerLivello = NuovoControllerLivello();
            controllerLivello.risultatiArcade = controller.NuovoPunteggioArcade(12);
            MenuPostArcade menu = NuovoMenuPostArcade();

            menu.gameObject.SetActive(true);
            Motore.Passo();

            Assert.Equal("12", menu.scrittaPunteggio.text);
            Assert.Equal("30", menu.scrittaPunteggioRecord.text);
            Assert.True(menu.bloccoYourBest.gameObject.activeSelf);
            Assert.True(menu.modaleRewardedAd.gameObject.activeSelf);

            // Watching the ad revives the run.
            menu.ModaleCerto();
            // After a second, the dialog must be closed and the level controller marked to revive.
            Motore.Esegui(1f);
            Assert.False(menu.modaleRewardedAd.gameObject.activeSelf);
            Assert.True(controllerLivello.arcadeRinasci);
        }

        private static PolaroidShare NuovaPolaroid()
        {
            GameObject oggetto = new GameObject("Polaroid");
            // The polaroid object stays inactive. It is handed to MenuPostArcade as polaroid
            // before that menu is activated.
            oggetto.SetActive(false);
            PolaroidShare polaroid = oggetto.AddComponent<PolaroidShare>();
            polaroid.spinnerLoading = new GameObject("Spinner");
            polaroid.thumbnailLoading = Nuovo<UnityEngine.UI.RawImage>("Thumbnail");
            polaroid.bottone = Nuovo<UnityEngine.UI.Image>("Condividi").gameObject.AddComponent<Bottone>();
            polaroid.scrittaShare = Nuovo<UnityEngine.UI.Text>("ScrittaShare");
            return polaroid;
        }

        [Fact]
        public void RifiutataLaRinascitaLaModaleSiChiude()
        {
            NuovoController();
            ControllerLivello controllerLivello = NuovoControllerLivello();
            // The results are built directly, with Normal and 3 metres, without going through the
            // controller.
            controllerLivello.risultatiArcade = new RisultatiArcade { risultato = RisultatoArcade.Normal, metriPercorsi = 3 };
            MenuPostArcade menu = NuovoMenuPostArcade();
            menu.gameObject.SetActive(true);
            Motore.Passo();

            // Refusing must hide the dialog. After a second, the lower group must not be appearing
            // and the upper group must be active.
            menu.ModaleNo();
            Motore.Esegui(1f);

            Assert.False(menu.modaleRewardedAd.gameObject.activeSelf);
            Assert.False(menu.gruppoInferiore.isAppearing);
            Assert.True(menu.gruppoSuperiore.gameObject.activeSelf);
        }

        [Fact]
        public void IlPalloncinoArcadeScoppiaSullaManoPiuAltaEContaIGiorni()
        {
            GameObject oggettoGiocatore = new GameObject("Giocatore");
            oggettoGiocatore.SetActive(false);
            Giocatore giocatore = oggettoGiocatore.AddComponent<Giocatore>();
            giocatore.manoSinistra = new GameObject("ManoSinistra").AddComponent<Mano>();
            giocatore.manoDestra = new GameObject("ManoDestra").AddComponent<Mano>();
            // The right hand is at height 21 and the left at 11, so the right hand is the higher
            // one. The particles must end up parented to it.
            giocatore.manoDestra.transform.position = Vector3.up * 21f;
            giocatore.manoSinistra.transform.position = Vector3.up * 11f;
            ControllerLivello controllerLivello = NuovoControllerLivello();
            controllerLivello.giocatore = giocatore;
            controllerLivello.spawnPiolo = new GameObject("Spawn").AddComponent<Piolo>();
            controllerLivello.partitaIniziata = true;

            GameObject oggetto = new GameObject("CheckPoint");
            oggetto.SetActive(false);
            oggetto.transform.position = Vector3.up * 20f;
            CheckPointArcade checkPoint = oggetto.AddComponent<CheckPointArcade>();
            checkPoint.distanzaCheckPoint = 10f;
            checkPoint.controllerLivello = controllerLivello;
            checkPoint.scrittaMetriPercorsi = Nuovo<TextMeshProUGUI>("Scritta");
            checkPoint.particelle = Nuovo<ParticleSystem>("Particelle");
            checkPoint.mesh = new GameObject("Palloncino");
            // Inizializza runs while the object is still inactive, before activation starts its
            // updates.
            checkPoint.Inizializza();
            oggetto.SetActive(true);

            giocatore.posizioneAttuale = Vector3.up * 10f;
            // With the player below the checkpoint, the label reads 2 Giorni and the particles
            // have no parent. At height 20 they move under the right hand, and 2.5 s later the
            // checkpoint must be destroyed, which Unity's null comparison reports.
            Motore.Passo();
            Assert.Equal("2 Giorni", checkPoint.scrittaMetriPercorsi.text);
            Assert.Null(checkPoint.particelle.transform.parent);

            giocatore.posizioneAttuale = Vector3.up * 20f;
            Motore.Passo();
            Assert.Equal(giocatore.manoDestra.transform, checkPoint.particelle.transform.parent);
            Motore.Esegui(2.5f);
            Assert.True(checkPoint == null);
        }

        [Fact]
        public void AllaFineDellaRaceIlTempoVaNelSalvataggioESiApreLaSchermata()
        {
            Controller controller = NuovoController();
            ControllerLivello controllerLivello = NuovoControllerLivello();
            controllerLivello.interfaccia = new GameObject("Interfaccia").AddComponent<Interfaccia>();
            controllerLivello.interfaccia.bloccoGioco = new GameObject("BloccoGioco");
            controllerLivello.interfaccia.bloccoPostGioco = new GameObject("BloccoPostGioco");
            controllerLivello.menuPostRace = NuovoMenuPostRace();
            controllerLivello.partitaIniziata = true;
            // A tempoPartita of 2.5 must show up as 150 in the save and as 00:02:30 on screen, so
            // the stored time is 60 times tempoPartita.
            controllerLivello.tempoPartita = 2.5f;

            controllerLivello.FineRace();
            Motore.Passo();

            // The slot is today's weekday passed through ConvertiGiornoSettimana, so the assert
            // reads the same slot however the day is numbered.
            int giorno = (int)System.DateTime.Now.DayOfWeek.ConvertiGiornoSettimana();
            Assert.Equal(150, controller.salvataggio.recordRace[giorno]);
            Assert.True(controllerLivello.TempoFinitaRace());
            Assert.True(controllerLivello.menuPostRace.gameObject.activeSelf);
            Assert.Equal("00:02:30", controllerLivello.menuPostRace.scrittaTempo.text);
        }

        private static MenuPostRace NuovoMenuPostRace()
        {
            GameObject oggetto = new GameObject("MenuPostRace");
            oggetto.SetActive(false);
            MenuPostRace menu = oggetto.AddComponent<MenuPostRace>();
            menu.scrittaTempo = Nuovo<TextMeshProUGUI>("Tempo");
            menu.scrittaTempoMigliore = Nuovo<TextMeshProUGUI>("TempoMigliore");
            menu.bloccoNewRecord = new GameObject("NewRecord");
            menu.bloccoYourBest = new GameObject("YourBest");
            menu.particelleNewRecord = Nuovo<ParticleSystem>("Particelle");
            menu.gruppoInferiore = Nuovo<Transizione>("Inferiore");
            menu.gruppoSuperiore = Nuovo<Transizione>("Superiore");
            menu.gruppoPunteggio = Nuovo<Transizione>("Punteggio");
            return menu;
        }

        [Fact]
        public void LaRaceMostraIlTempoEIlMiglioreDelGiornoDalSalvataggio()
        {
            Controller controller = NuovoController();
            ControllerLivello controllerLivello = NuovoControllerLivello();
            // Two times go into slot 2: first 180, then 240. The slower second run leaves 180 as
            // the best, so the screen must show 00:04:00 and 00:03:00 and the Your Best block, not
            // New Record.
            controller.NuovoTempoRace(3 * 60, 2);
            controllerLivello.risultatiRace = controller.NuovoTempoRace(4 * 60, 2);
            MenuPostRace menu = NuovoMenuPostRace();

            menu.gameObject.SetActive(true);
            Motore.Esegui(1.5f);

            Assert.Equal("00:04:00", menu.scrittaTempo.text);
            Assert.Equal("00:03:00", menu.scrittaTempoMigliore.text);
            Assert.True(menu.bloccoYourBest.activeSelf);
            Assert.False(menu.bloccoNewRecord.activeSelf);
        }
    }
}
