/*
 * Runs whole-game scenarios through the simulated engine. PrimaScena builds the first scene, lets
 * a test seed the save before any frame runs, and waits for sign-in. Each test class then plays
 * through achievements, daily objectives, cloud saves, cross promotion and the rating prompt, and
 * checks the save, the profile file and the toasts. Console output is captured to see which store
 * link a button opens. Tests that restart the game call Motore.Esci and Motore.Azzera between two
 * starts, so the second start reads what the first one saved.
 */
using System;
using System.IO;
using System.Linq;
using Avvio;
using EasyMobile;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>The first scene as the program builds it, run until the services are up and the player signed in.</summary>
    static class PrimaScena
    {
        /// <summary>
        /// Prepares the engine and builds the first scene, then runs the optional callback before
        /// any frame is stepped, so values written into the controller's save are the ones its
        /// startup logic reads. The run is bounded to 2 seconds of game time, and the test fails
        /// here if sign-in has not completed by then.
        /// </summary>
        public static Controller Avvia(Action<Controller> primaDelRisveglio = null)
        {
            Scena.Prepara();
            Controller controller = Scena.CostruisciPrimaScena();
            primaDelRisveglio?.Invoke(controller);
            Assert.True(Motore.EseguiFinche(() => EasyMobileProManager.Instance.isLoggedIn, 2f));
            return controller;
        }

        public static bool ToastAttivo(Controller controller)
        {
            // Searches inactive children too, so a toast counts as showing by its isAttivo flag
            // alone, whatever the active state of its object.
            return controller.poolToast.GetComponentsInChildren<Toast>(true).Any(t => t.isAttivo);
        }

        public static string Log(Action azione)
        {
            // Swaps Console.Out for a string writer and restores it in finally, so an action that
            // throws does not leave later output redirected; the return value is everything the
            // action printed.
            TextWriter prima = Console.Out;
            var scritto = new StringWriter();
            Console.SetOut(scritto);
            try { azione(); } finally { Console.SetOut(prima); }
            return scritto.ToString();
        }
    }

    /// <summary>Achievements: a level end checks its event against the thresholds, reports progress, unlocks once with a toast.</summary>
    public class AchievementTest : TestMotore
    {
        [Fact]
        public void LaFineArcadeRiportaIlProgressoESbloccaUnaVolta()
        {
            Controller controller = PrimaScena.Avvia();
            string profilo = Path.Combine(GameServices.Cartella, "Profilo.json");

            // A score of 50 is half of the 100-metre threshold: the profile records 50.0 and no
            // unlock toast appears.
            controller.NuovoPunteggioArcade(50);
            Motore.Esegui(0.1f);
            Assert.Contains("\"ACHIEVEMENT_100_METERS_ID\": 50.0", File.ReadAllText(profilo));
            Assert.False(PrimaScena.ToastAttivo(controller));

            // 150 passes the threshold, but progress is stored as 100.0 and not 150; the entry at
            // index 2 is marked complete and a toast shows.
            controller.NuovoPunteggioArcade(150);
            Motore.Esegui(0.1f);
            Assert.Contains("\"ACHIEVEMENT_100_METERS_ID\": 100.0", File.ReadAllText(profilo));
            Assert.True(controller.salvataggio.listaProgressoAchievement[2].completato);
            Assert.True(PrimaScena.ToastAttivo(controller));

            // Clears the toast and lets half a second pass, so any toast seen after the next score
            // can only be a new one; a score of 300 then unlocks nothing again.
            controller.TogliToastAttivi();
            Motore.Esegui(0.5f);
            controller.NuovoPunteggioArcade(300);
            Motore.Esegui(0.1f);
            Assert.False(PrimaScena.ToastAttivo(controller));
        }

        [Fact]
        public void LaGaraSbloccaSoloIlSuoGiorno()
        {
            Controller controller = PrimaScena.Avvia();

            // The entry at index 3 may still be null before any progress, so a null reads as not
            // completed. With 2 as the second argument it stays incomplete; with 1 it completes.
            controller.NuovoTempoRace(600, 2);
            Assert.False(controller.salvataggio.listaProgressoAchievement[3]?.completato ?? false);
            controller.NuovoTempoRace(600, 1);
            Assert.True(controller.salvataggio.listaProgressoAchievement[3].completato);
        }
    }

    /// <summary>Daily rewards: the day's objectives and reminders at start, a level end completes one, the diamond is claimed through the modal.</summary>
    public class DailyRewardTest : TestMotore
    {
        [Fact]
        public void IlLivelloCompletaLObiettivoEIlDiamanteSiRitira()
        {
            Controller controller = PrimaScena.Avvia();
            // Startup schedules four reminders and stamps today as day of year plus 365 times the
            // year; for example, day 40 of year Y gives 40 + 365·Y.
            Assert.Equal(4, Notifications.Programmate.Count);
            Assert.Equal(DateTime.Now.DayOfYear + 365 * DateTime.Now.Year, controller.salvataggio.dailyReward.oggi);

            controller.modalita = Modalita.Story;
            // Finishing the first story level with 2 stars completes only the story objective,
            // which then waits for its diamond to be claimed; the arcade objective is untouched,
            // and a toast announces the completion.
            controller.SalvaProgressoLivello(controller.listaLivelli.First(l => l.name == "Livello_1"), 2);
            Assert.Equal(StatoDailyReward.DaRitirareDiamante, controller.salvataggio.dailyReward.story);
            Assert.Equal(StatoDailyReward.DaFare, controller.salvataggio.dailyReward.arcade);
            Assert.True(PrimaScena.ToastAttivo(controller));

            int diamanti = controller.salvataggio.diamanti;
            // Claiming pays exactly one diamond, marks the objective done and opens the modal
            // titled for the story objective.
            controller.dailyRewardManager.RitiraDiamanteDailyReward(Modalita.Story);
            Motore.Esegui(0.5f);
            Assert.Equal(diamanti + 1, controller.salvataggio.diamanti);
            Assert.Equal(StatoDailyReward.Completata, controller.salvataggio.dailyReward.story);
            Assert.True(controller.dailyRewardManager.modaleDailyReward.gameObject.activeSelf);
            Assert.Equal("Obiettivo storia", controller.dailyRewardManager.modaleDailyReward.scrittaTitolo.text);
        }

        [Fact]
        public void UnArcadeEIlDiciassettesimoLivelloATreStelleDannoIlDiamanteDellArcade()
        {
            ControllerMenu controllerMenu = AvviaFinoAlMenu(out Controller controller);
            // Marks the first 16 levels done with 3 stars each, 48 stars in all. An arcade run of
            // 4 alone leaves the arcade objective still to do; its other condition is the
            // three-star level played below.
            for (int i = 0; i < 16; i++) { controller.salvataggio.listaProgressoLivelli[i].isDone = true; controller.salvataggio.listaProgressoLivelli[i].stelline = 3; }
            controller.NuovoPunteggioArcade(4);
            Assert.Equal(StatoDailyReward.DaFare, controller.salvataggio.dailyReward.arcade);

            // The story select opens on the 17th level; its card's tap plays it, and the climb to the top wins it with 3 stars.
            Motore.Esegui(0.2f);
            MenuStory story = RuotaCollezioniTest.Apri<MenuStory>(TipoMenu.Story);
            // With 16 levels done, the carousel focuses index 16, which is the 17th card.
            Assert.Equal(16, story.carosello.numeroInFocus);
            EventSystem.Clicca(story.carosello.blocco.GetComponentsInChildren<SchedaCaroselloStory>(true)[16].gameObject, Vector2.zero);
            Assert.True(Motore.EseguiFinche(() => GameObject.Find("ControllerLivello") != null, 5f));
            ControllerLivello livello = GameObject.Find("ControllerLivello").GetComponent<ControllerLivello>();
            // The level controller is found by name once the scene has loaded, and the 17th card
            // loads the level named Livello_16.
            Assert.Equal("Livello_16", livello.livello.name);
            Assert.True(Motore.EseguiFinche(() => livello.giocatore.canTap, 5f));
            // SaliInCima and PressioneLunga come from the shared test base; afterwards the stars
            // total 48 + 3 = 51 and the arcade diamond is ready to claim.
            SaliInCima(livello);
            PressioneLunga();
            Assert.True(Motore.EseguiFinche(() => livello.menuPostStory.gameObject.activeSelf, 3f));
            Assert.Equal(51, controller.salvataggio.ContaStelle());
            Assert.Equal(StatoDailyReward.DaRitirareDiamante, controller.salvataggio.dailyReward.arcade);

            // Home, then the arcade menu's daily button pays the diamond.
            Motore.Esegui(1.5f);
            Assert.True(EventSystem.Clicca(livello.menuPostStory.gruppoInferiore.transform.Find("PulsanteHome").gameObject, Vector2.zero));
            Assert.True(Motore.EseguiFinche(() => GameObject.Find("ControllerMenu") != null, 5f));
            // Lets the menu settle before reading the diamond count, so the comparison sees only
            // the payment made by the tap.
            Motore.Esegui(0.2f);
            int diamanti = controller.salvataggio.diamanti;
            Assert.True(EventSystem.Clicca(RuotaCollezioniTest.Apri<MenuArcade>(TipoMenu.Arcade).transform.Find("DailyReward").gameObject, Vector2.zero));
            Assert.Equal(diamanti + 1, controller.salvataggio.diamanti);
            Assert.Equal(StatoDailyReward.Completata, controller.salvataggio.dailyReward.arcade);
            // No error may have been logged over the whole run.
            Assert.Equal(0, Motore.Errori);
        }

        [Fact]
        public void UnNuovoGiornoRiparteGliObiettivi()
        {
            // Seeds a stale day 5, with story done and race awaiting its diamond, before startup
            // reads the save.
            Controller controller = PrimaScena.Avvia(c => c.salvataggio.dailyReward = new ProgressoDailyReward { oggi = 5, story = StatoDailyReward.Completata, race = StatoDailyReward.DaRitirareDiamante });

            // On a new day the old stamp moves to ieri, and every objective, claimed or not, goes
            // back to DaFare.
            Assert.Equal(5, controller.salvataggio.dailyReward.ieri);
            Assert.Equal(StatoDailyReward.DaFare, controller.salvataggio.dailyReward.story);
            Assert.Equal(StatoDailyReward.DaFare, controller.salvataggio.dailyReward.race);
        }

        [Fact]
        public void UnSecondoAvvioDelloStessoGiornoTieneGliObiettivi()
        {
            // The first start writes the day's objectives. The second start, after the engine is
            // shut down and reset, must load those objectives rather than draw new ones.
            PrimaScena.Avvia();
            Motore.Esci();
            Motore.Azzera();
            DailyRewardManager manager = PrimaScena.Avvia().dailyRewardManager;

            // The arcade objective's two values must come back as 3 and 50, and the race
            // objective's first event must be one of the two race events.
            Assert.Equal((3, 50), (manager.obiettivoArcade.valoreEventoUno, manager.obiettivoArcade.valoreEventoDue));
            Assert.Contains(manager.obiettivoRace.eventoUno, new[] { EventoDailyReward.CorsaCompletata, EventoDailyReward.PiazzaCorsaPrimo });
        }
    }

    /// <summary>Cloud save: the save goes up to the saved-game service; the options menu's buttons sign out and in and bring it back, newer only, saying whether it did.</summary>
    public class SalvataggioCloudTest : TestMotore
    {
        /// <summary>
        /// Taps at a fixed screen point with the first pointer and lets half a second pass, so menu
        /// transitions and sign-in changes have finished before the asserts run.
        /// </summary>
        static void Tocca(GameObject bottone)
        {
            Assert.True(EventSystem.Clicca(bottone, new Vector2(540, 900), 0));
            Motore.Esegui(0.5f);
        }

        [Fact]
        public void IlGiocatoreEsceRientraERiprendeIlSalvataggioDalCloud()
        {
            MenuOptions menu = (MenuOptions)ApriDalMenuPrincipale(TipoMenu.Options, out Controller controller);
            Assert.True(EasyMobileProManager.Instance.isLoggedIn);
            controller.salvataggio.diamanti = 33;
            // Saving while signed in uploads a copy; the services' folder must then hold a file
            // whose path contains the cloud save name.
            controller.Salva();
            Motore.Esegui(0.2f);
            Assert.Contains(Directory.GetFiles(GameServices.Cartella, "*", SearchOption.AllDirectories), f => f.Contains(controller.nomeSalvataggioCloud));

            // Signing out hides the load-from-cloud button, and signing back in is needed before
            // it can be used.
            Tocca(menu.bottoneSignOut);
            Assert.False(EasyMobileProManager.Instance.isLoggedIn);
            Assert.False(menu.bottoneCaricaDalCloud.activeSelf);
            Tocca(menu.bottoneLogin);
            Assert.True(EasyMobileProManager.Instance.isLoggedIn);

            // A save on the phone newer than the cloud copy stays, and the toast says the load failed; an older one gives
            // way to it, and the toast says it loaded.
            string[] ToastAttivi() => controller.poolToast.GetComponentsInChildren<Toast>().Where(t => t.isAttivo).Select(t => t.scritta.text).ToArray();
            controller.salvataggio.diamanti = 0;
            // The largest possible timestamp makes the phone copy newer than any cloud copy, so
            // the load is refused and the 0 diamonds stay.
            controller.salvataggio.timeStampSalvataggio = uint.MaxValue;
            Tocca(menu.bottoneCaricaDalCloud);
            Assert.Equal(0, controller.salvataggio.diamanti);
            Assert.Contains(menu.toastLoginFallito.scritta.GetStringaTradotta(), ToastAttivi());
            Assert.DoesNotContain(menu.toastSalvataggioCaricato.scritta.GetStringaTradotta(), ToastAttivi());
            // Three seconds let the failure toast leave, since the next assert accepts the loaded
            // toast alone.
            Motore.Esegui(3f);
            // Timestamp 0 makes the cloud copy newer, so loading restores the 33 diamonds saved
            // above.
            controller.salvataggio.timeStampSalvataggio = 0;
            Tocca(menu.bottoneCaricaDalCloud);
            Assert.Equal(33, controller.salvataggio.diamanti);
            Assert.Equal(new[] { menu.toastSalvataggioCaricato.scritta.GetStringaTradotta() }, ToastAttivi());
        }
    }

    /// <summary>Cross-promotion and more games: after enough starts another game shows with its video; the link opens per platform.</summary>
    public class CrossPromotionTest : TestMotore
    {
        [Fact]
        public void DopoLeAccensioniMostraUnAltroGiocoColVideo()
        {
            // Four starts, seeded before startup, are enough to show the promotion; the default
            // save is not, as SottoLeAccensioniNonCompare checks.
            Controller controller = PrimaScena.Avvia(c => c.salvataggio.accensioniTotaliUtente = 4);
            CrossPromotion crossPromotion = controller.crossPromotion;
            Assert.True(crossPromotion.interfaccia.activeSelf);
            Assert.Equal("Altro gioco", crossPromotion.scrittaNomeGioco.GetComponent<TMPro.TMP_Text>().text);

            // After 2 seconds the video plays and its placeholder image is hidden.
            Motore.Esegui(2f);
            Assert.True(crossPromotion.video.videoPlayer.isPlaying);
            Assert.False(crossPromotion.video.rawImage.gameObject.activeSelf);

            // The store link is only printed, so the captured console shows which address was
            // opened; the tap also stores 1 under AltroGiocoAperto.
            string log = PrimaScena.Log(() => EventSystem.Clicca(crossPromotion.interfaccia.transform.Find("Guarda").gameObject, new Vector2(540, 900), 0));
            Assert.Contains("market://details?id=com.example.altrogioco", log);
            Assert.Equal(1, PlayerPrefs.GetInt("AltroGiocoAperto"));
            EventSystem.Clicca(crossPromotion.interfaccia.transform.Find("NonMiInteressa").gameObject, new Vector2(540, 900), 0);
            Assert.False(crossPromotion.interfaccia.activeSelf);
        }

        [Fact]
        public void DalleOpzioniICreditiApronoMoreGamesEOgniSchedaIlSuoGioco()
        {
            MenuInterfaccia opzioni = ApriDalMenuPrincipale(TipoMenu.Options, out _);
            Assert.True(EventSystem.Clicca(opzioni.transform.Find("Crediti").gameObject, new Vector2(540, 900), 0));
            Motore.Esegui(1f);
            // PrendiMenu returns the credits menu that the Crediti tap opened after a 1-second
            // transition.
            MenuInterfaccia crediti = ControllerMenu.Instance.PrendiMenu(TipoMenu.Credits);
            Assert.True(crediti.gameObject.activeSelf);

            Assert.True(EventSystem.Clicca(crediti.transform.Find("MoreGames").gameObject, new Vector2(540, 900), 0));
            Motore.Esegui(2f);
            MoreGames moreGames = UnityEngine.Object.FindObjectOfType<MoreGames>();
            SchedaMoreGames[] schede = moreGames.containerSchede.GetComponentsInChildren<SchedaMoreGames>();
            // The cards come in list order, and each one starts its own video.
            Assert.Equal(new[] { "Gioco uno", "Gioco due" }, schede.Select(s => s.scrittaTitolo.text));
            Assert.All(schede, s => Assert.True(s.isPlaying));
            string log = PrimaScena.Log(() => EventSystem.Clicca(schede[1].transform.Find("Apri").gameObject, new Vector2(540, 900), 0));
            Assert.Contains("market://details?id=com.example.giocodue", log);

            // Closing starts a shrinking transition. One step later the panel still exists with a
            // scale below 1; half a second later it is destroyed, so the Unity object compares
            // equal to null, and the credits menu underneath stays open.
            EventSystem.Clicca(moreGames.transizione.transform.Find("Chiudi").gameObject, new Vector2(540, 900), 0);
            Motore.Passo();
            Assert.True(moreGames != null && moreGames.transizione.transform.localScale.x < 1f);
            Motore.Esegui(0.5f);
            Assert.True(moreGames == null);
            Assert.True(crediti.gameObject.activeSelf);
        }

        [Fact]
        public void UnVideoCheNonSiPreparaLasciaIlSegnapostoDopoIlTempoMassimo()
        {
            GameObject go = new GameObject("Video");
            VideoStreaming video = go.AddComponent<VideoStreaming>();
            // There is no play on start and no source is set, so preparation never finishes; after
            // the connection timeout plus 2 seconds the callback still runs and the placeholder is
            // hidden.
            video.onStart = false;
            video.videoPlayer = go.AddComponent<UnityEngine.Video.VideoPlayer>();
            video.rawImage = new GameObject("Segnaposto").AddComponent<UnityEngine.UI.RawImage>();
            bool richiamato = false;
            video.Play(() => richiamato = true);

            Motore.Esegui(video.timeOutRichiestaConnessione + 2f);
            Assert.True(richiamato);
            Assert.False(video.rawImage.gameObject.activeSelf);
        }

        [Fact]
        public void SottoLeAccensioniNonCompare()
        {
            Controller controller = PrimaScena.Avvia();
            Assert.False(controller.crossPromotion.interfaccia.activeSelf);
        }

        [Fact]
        public void IRequisitiEscludonoRamEApi()
        {
            // With the defaults the requirements pass. 1024 MB is below the 2048 minimum and
            // fails; 4096 passes on memory but fails once the current graphics API is in the
            // excluded list.
            GiocoMoreGames gioco = ScriptableObject.CreateInstance<GiocoMoreGames>();
            gioco.ramMinima = 2048;
            gioco.apiEscluse = new[] { UnityEngine.Rendering.GraphicsDeviceType.OpenGLES2 };
            Assert.True(gioco.ControllaSeRequisitiOK());
            SystemInfo.systemMemorySize = 1024;
            Assert.False(gioco.ControllaSeRequisitiOK());
            SystemInfo.systemMemorySize = 4096;
            gioco.apiEscluse = new[] { SystemInfo.graphicsDeviceType };
            Assert.False(gioco.ControllaSeRequisitiOK());
        }

        [Fact]
        public void IlLinkSiApreSecondoLaPiattaforma()
        {
            ApriLinkUrl link = new GameObject("Link").AddComponent<ApriLinkUrl>();
            // With diversificaUrl set, the platform chooses the address: iPhone gets the iOS one
            // and Android gets the Android one.
            link.diversificaUrl = true;
            link.urlAndroid = "market://details?id=android";
            link.urlIOS = "itms-apps://ios";
            Application.platform = RuntimePlatform.IPhonePlayer;
            Assert.Contains("itms-apps://ios", PrimaScena.Log(link.ApriLink));
            Application.platform = RuntimePlatform.Android;
            Assert.Contains("market://details?id=android", PrimaScena.Log(link.ApriLink));
        }
    }

    /// <summary>Rating prompt: after enough starts and story progress the Controller asks once, and the save remembers it.</summary>
    public class ValutazioneTest : TestMotore
    {
        [Fact]
        public void ChiedeUnaVoltaSolaERicorda()
        {
            // Ten starts are seeded before startup, and the minimum story level is lowered to 1
            // right after; the prompt must then open within 5 seconds and set valutazioneChiesta
            // in the save.
            Controller controller = PrimaScena.Avvia(c => c.salvataggio.accensioniTotaliUtente = 10);
            controller.livelloStoriaMinimoPerValutazione = 1;
            Assert.True(Motore.EseguiFinche(() => controller.modaleValutazione.gameObject.activeSelf, 5f));
            Assert.True(controller.salvataggio.valutazioneChiesta);
            // The button labels are filled a frame later, from the shop's yes and no translations.
            Motore.Passo();
            Assert.Equal(Resources.Load<StringaTradotta>("Traduzioni/ShopEquipaggiaSi").GetStringaTradotta(), controller.modaleValutazione.scrittaBottoneSi.text);
            Assert.Equal(Resources.Load<StringaTradotta>("Traduzioni/ShopEquipaggiaNo").GetStringaTradotta(), controller.modaleValutazione.scrittaBottoneNo.text);
            Assert.True(EventSystem.Clicca(controller.modaleValutazione.transform.Find("BottoneNo").gameObject, new Vector2(540, 900), 0));
            Assert.False(controller.modaleValutazione.gameObject.activeSelf);

            // Restarts on the same save; with valutazioneChiesta already true, four seconds pass
            // and the prompt stays closed.
            Motore.Esci();
            Motore.Azzera();
            controller = PrimaScena.Avvia();
            controller.livelloStoriaMinimoPerValutazione = 1;
            Motore.Esegui(4f);
            Assert.True(controller.salvataggio.valutazioneChiesta);
            Assert.False(controller.modaleValutazione.gameObject.activeSelf);
        }

        [Fact]
        public void IlSiApreLaPaginaDelGiocoNelloStoreEChiude()
        {
            Controller controller = PrimaScena.Avvia(c => c.salvataggio.accensioniTotaliUtente = 10);
            controller.livelloStoriaMinimoPerValutazione = 1;
            Assert.True(Motore.EseguiFinche(() => controller.modaleValutazione.gameObject.activeSelf, 5f));

            // The yes button prints the game's store page to the console and closes the prompt.
            string log = PrimaScena.Log(() => EventSystem.Clicca(controller.modaleValutazione.transform.Find("BottoneSi").gameObject, new Vector2(540, 900), 0));
            Assert.Contains("market://details?id=com.example.gioco", log);
            Assert.False(controller.modaleValutazione.gameObject.activeSelf);
        }
    }
}
