/*
 * Builds the game's scenes and prefabs directly from code and registers them so SceneManager can
 * load them by name. Prepara is the entry point: it registers one builder per scene (the first
 * scene, the story selection menu, one per level, plus ScenaModalita's), stores the more-games
 * prefab, runs the static constructors of every [InitializeOnLoad] type in the Controller's
 * assembly, and only then names the first scene. Each builder creates objects inactive through
 * Nuovo, fills their fields and listeners, and activates them at the end through Sveglia or
 * AttivaFigli, so every component wakes with its references already set. The small helpers are
 * shared with ScenaMenu and the other scene builders through internal access and a static using.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Avvio
{
    /// <summary>
    /// The game's scenes, built in code as their scene files would build them (engine scenes are not written).
    /// The tests build through the same methods, so they join the game's objects as the program does.
    /// </summary>
    public static class Scena
    {
        /// <summary>The first scene of the build settings.</summary>
        public const string Iniziale = "Iniziale";

        /// <summary>The setting (an environment variable) with the address the download counter posts to.</summary>
        public const string VariabileContatoreDownload = "DOWNLOAD_COUNTER_URL";

        /// <summary>The story selection menu scene that the start changes to.</summary>
        public static readonly string SelezioneStoria = TipoMenu.StorySelection.ToString();

        /// <summary>
        /// Loads the scripts as the editor does, registers the scenes of the build settings and the prefabs of the
        /// Resources folder, and makes the first scene active.
        /// </summary>
        public static void Prepara()
        {
            // The lambda drops the Controller that CostruisciPrimaScena returns, so the call fits
            // the same registration as CostruisciSelezioneStoria, which returns nothing and is
            // passed directly on the next line.
            SceneManager.RegistraScena(Iniziale, () => CostruisciPrimaScena());
            // SelezioneStoria is the text of TipoMenu.StorySelection, so this scene is registered
            // under the menu type's own name.
            SceneManager.RegistraScena(SelezioneStoria, CostruisciSelezioneStoria);
            // Each level is registered under its asset name. C# gives every foreach iteration its
            // own variable, so each lambda captures its own level, and a level's scene is built
            // only when its name is loaded.
            foreach (Livello livello in Risorse.PrendiTuttiLivelli()) SceneManager.RegistraScena(livello.name, () => ScenaLivello.Costruisci(livello));
            ScenaModalita.Registra();
            // The more-games prefab is built once, here at preparation, and stored under the name
            // MoreGames.
            Resources.Registra("MoreGames", ScenaMenu.PrefabMoreGames());
            // The editor runs the static constructor of each [InitializeOnLoad] class (UNITY_EDITOR code) as it loads the scripts.
            foreach (Type tipo in typeof(Controller).Assembly.GetTypes())
                if (tipo.IsDefined(typeof(UnityEditor.InitializeOnLoadAttribute), false)) System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(tipo.TypeHandle);
            // Comes last, so the scene names and the prefab are registered and the static
            // constructors have already run when the first scene is named.
            SceneManager.ImpostaScenaIniziale(Iniziale);
        }

        /// <summary>
        /// Builds the objects of the first scene: the camera, the canvas with the start menu, loader, spinner, FPS counter,
        /// toast pool and rating modal, the performance tools, and the Controller with the managers and menus its fields
        /// reference.
        /// Every object is built inactive and wired before it wakes, as a scene file is loaded.
        /// </summary>
        public static Controller CostruisciPrimaScena()
        {
            // The camera sits 10 units back on z and faces +z by default, so it sees objects
            // placed at z = 0. It is active from the start, and no reference to it is kept.
            new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }.transform.position = new Vector3(0f, 0f, -10f);

            // The canvas stays inactive until Sveglia(canvas) near the end, so none of the UI
            // below wakes while it is only half wired.
            GameObject canvas = Nuovo("Canvas", null, typeof(RectTransform), typeof(Canvas));
            // An empty holder for the start menu; the Controller gets it through menuIniziale
            // further down.
            GameObject menuIniziale = Nuovo("MenuIniziale", canvas.transform, typeof(RectTransform));

            // Loader and its Transizione share one object. Animata gives that transition the
            // grow-and-shrink entrance and exit, with statico left false, unlike a menu's
            // transition.
            Loader loader = Nuovo("Loader", canvas.transform, typeof(RectTransform), typeof(Loader), typeof(Transizione)).GetComponent<Loader>();
            loader.transizione = Animata(loader.GetComponent<Transizione>());
            loader.scrittaFraseLoader = Testo("FraseLoader", loader.transform);
            // Three translated phrases, Traduzioni/Loader_1 to Loader_3. Resources.Load returns
            // null for a missing asset, which would leave a null entry in the array.
            loader.frasiLoader = new[] { Resources.Load<StringaTradotta>("Traduzioni/Loader_1"), Resources.Load<StringaTradotta>("Traduzioni/Loader_2"), Resources.Load<StringaTradotta>("Traduzioni/Loader_3") };

            // Built and animated like the loader, but switched off right after the canvas wakes,
            // so it starts hidden.
            Transizione spinner = Animata(Nuovo("Spinner", canvas.transform, typeof(RectTransform), typeof(Transizione)).GetComponent<Transizione>());

            // Shown in development mode only: the Controller's debug settings hide it once the start is done.
            FpsCounter contatoreFps = Nuovo("FpsCounter", canvas.transform, typeof(RectTransform), typeof(TextMeshProUGUI), typeof(FpsCounter)).GetComponent<FpsCounter>();
            // The counter's timer threshold is half a second, and both frames per second and
            // milliseconds are shown.
            contatoreFps.sogliaTimer = 0.5f;
            contatoreFps.mostraFPS = contatoreFps.mostraMillisecondi = true;
            // The counter does not write any text itself: it raises this event with a string, so
            // the event has to exist before the listener below is added.
            contatoreFps.eventoAggiornaScritta = new UnityEventStringa();
            TMP_Text scrittaFps = contatoreFps.GetComponent<TMP_Text>();
            // The lambda captures scrittaFps, so every string the counter raises replaces the
            // whole text of the TMP component on the same object.
            contatoreFps.eventoAggiornaScritta.AddListener(testo => scrittaFps.text = testo);

            // The pool gets the toast prefab, a count of three, its own transform as the
            // container, inactive pooled objects and onStart turned on. All of this is set while
            // the canvas is still inactive.
            PoolSystem poolToast = Nuovo("PoolToast", canvas.transform, typeof(RectTransform), typeof(PoolSystem)).GetComponent<PoolSystem>();
            poolToast.prefab = PrefabToast();
            poolToast.numeroOggetti = 3;
            poolToast.disattivaOggettiPool = true;
            poolToast.container = poolToast.transform;
            poolToast.onStart = true;

            // Built field by field like the Modale helper's output. It is kept separate because
            // its yes and no texts also get translation components and buttons.
            Modale modaleValutazione = Nuovo("ModaleValutazione", canvas.transform, typeof(RectTransform), typeof(Modale)).GetComponent<Modale>();
            modaleValutazione.scrittaTitolo = Testo("Titolo", modaleValutazione.transform);
            modaleValutazione.scrittaSottotitolo = Testo("Sottotitolo", modaleValutazione.transform);
            modaleValutazione.scrittaBottoneSi = Testo("Si", modaleValutazione.transform);
            modaleValutazione.scrittaBottoneNo = Testo("No", modaleValutazione.transform);
            // The buttons' words are the game's now and later texts, in the player's language.
            foreach (TMP_Text scritta in new[] { modaleValutazione.scrittaBottoneSi, modaleValutazione.scrittaBottoneNo })
            {
                scritta.gameObject.AddComponent<Scritta>();
                Traduzione_UI traduzione = scritta.gameObject.AddComponent<Traduzione_UI>();
                traduzione.usaStringaGlobale = true;
                // The asset name ends with the text object's name. The Si text loads
                // Traduzioni/ShopEquipaggiaSi, and the No text loads Traduzioni/ShopEquipaggiaNo.
                traduzione.assetTraduzione = Resources.Load<StringaTradotta>("Traduzioni/ShopEquipaggia" + scritta.name);
            }
            // paginaStore is declared first so the yes button's lambda can refer to it. The lambda
            // reads the variable only when the button is clicked, and by then the next line has
            // already stored the ApriLinkUrl that it adds to that same button object.
            ApriLinkUrl paginaStore = null;
            // Yes opens the link first and then closes the modal. ApriLinkUrl is added to the
            // button object that Pulsante returns.
            paginaStore = ScenaModalita.Pulsante(modaleValutazione.transform, "BottoneSi", () => { paginaStore.ApriLink(); modaleValutazione.Chiudi(); }).AddComponent<ApriLinkUrl>();
            // No only closes the modal; Chiudi is passed as a method group.
            ScenaModalita.Pulsante(modaleValutazione.transform, "BottoneNo", modaleValutazione.Chiudi);

            // The frame-rate cap, and the tuner that hands the render scale to the dynamic resolution while the frames are slow.
            GameObject prestazioni = Nuovo("Prestazioni", null, typeof(SbloccaFPS), typeof(FpsPerformanceTuner), typeof(RisoluzioneDinamica));
            // Caps the frame rate at 60.
            prestazioni.GetComponent<SbloccaFPS>().maxFPS = 60;
            RisoluzioneDinamica risoluzioneDinamica = prestazioni.GetComponent<RisoluzioneDinamica>();
            // Dynamic resolution starts disabled. The only thing in this code that turns it on is
            // the tuner's below-threshold listener further down, and nothing here turns it back
            // off.
            risoluzioneDinamica.enabled = false;
            // Adjusts at an interval of 30 and aims at 30 fps.
            risoluzioneDinamica.intervalloAggiornamento = 30;
            risoluzioneDinamica.fpsDesiderati = 30;
            // The scale moves in steps of 0.1 down to a floor of 0.5. For example, starting from a
            // scale of 1.0, five downward steps reach that floor.
            risoluzioneDinamica.stepAggiustamentoRisoluzione = 0.1f;
            risoluzioneDinamica.risoluzioneMinima = 0.5f;
            // The render pipeline field is private, so it is written by reflection with the
            // project's default render pipeline asset. If the field were renamed, GetField would
            // return null and the SetValue call would throw.
            typeof(RisoluzioneDinamica).GetField("impostazioniRenderPipeline", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(risoluzioneDinamica, GraphicsSettings.defaultRenderPipeline);
            FpsPerformanceTuner tuner = prestazioni.GetComponent<FpsPerformanceTuner>();
            // The tuner is set to start by itself, after a 3-second delay, and to invoke its
            // events at a frequency of 1.
            tuner.onStart = true;
            tuner.delayOnStart = 3f;
            tuner.frequenzaInvocazioneEventi = 1f;
            // There is a single threshold at 25 fps. Both events are created empty here so
            // AddListener has an object to attach to; a null event field would throw on the next
            // line.
            tuner.listaEventi = new[] { new FpsPerformanceTuner.EventoFPS { sogliaFPS = 25, eventoSottoFPS = new UnityEngine.Events.UnityEvent(), eventoSopraFPS = new UnityEngine.Events.UnityEvent() } };
            // Dropping below 25 fps enables dynamic resolution. The above-threshold event gets no
            // listener.
            tuner.listaEventi[0].eventoSottoFPS.AddListener(() => risoluzioneDinamica.enabled = true);

            // Controller and ControllerMenu share one object. Every manager below is a child made
            // by Manager<T>, so all of them wake in the single Sveglia(oggettoController) at the
            // end.
            GameObject oggettoController = Nuovo("Controller", null, typeof(Controller), typeof(ControllerMenu));
            Controller controller = oggettoController.GetComponent<Controller>();
            controller.controllerMenu = oggettoController.GetComponent<ControllerMenu>();
            // Each Manager call creates a child named after the type and returns its component,
            // which is stored in the Controller field of the same type.
            controller.intercettatore = Manager<IntercettatoreWorld>(oggettoController);
            controller.adManager = Manager<AdManager>(oggettoController);
            controller.iAPManager = Manager<IAPManager>(oggettoController);
            controller.easyMobile = Manager<EasyMobileProManager>(oggettoController);
            controller.achievementManager = Manager<AchievementManager>(oggettoController);
            controller.dailyRewardManager = Manager<DailyRewardManager>(oggettoController);
            controller.crossPromotion = Manager<CrossPromotion>(oggettoController);
            controller.gestoreMateriali = Manager<GestoreMateriali>(oggettoController);
            // The material manager gets the menu sky material from Resources.
            controller.gestoreMateriali.materialeCieloMenu = Resources.Load<Material>("CieloMenu");
            // AudioManager is created as a child but not stored in any field.
            Manager<AudioManager>(oggettoController);
            // Loads Suoni/Indietro as the back sound.
            controller.suonoIndietro = Suono("Indietro");
            Manager<VibrationManager>(oggettoController).vibrazioneAttiva = true;
            OpzioniManager opzioniManager = Manager<OpzioniManager>(oggettoController);
            // The same private-field reflection as for the dynamic resolution, here on
            // OpzioniManager.
            typeof(OpzioniManager).GetField("impostazioniRenderPipeline", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(opzioniManager, GraphicsSettings.defaultRenderPipeline);
            // Default options: every volume at 1 and vibration on.
            opzioniManager.opzioniAudio = new OpzioniAudio { volume = 1, volumeMusica = 1, volumeSFX = 1 };
            opzioniManager.opzioniVarie = new OpzioniVarie { vibrazione = true };
            // The music source is a child of the Controller. It does not play on awake and loops
            // whatever clip it is given; the menu track is loaded from TracceMusicali/MusicaMenu.
            AudioSource sorgenteMusica = Nuovo("MusicManager", oggettoController.transform, typeof(AudioSource), typeof(MusicManager)).GetComponent<AudioSource>();
            sorgenteMusica.playOnAwake = false;
            sorgenteMusica.loop = true;
            controller.tracciaMainMenu = Resources.Load<TracciaMusicale>("TracceMusicali/MusicaMenu");
            // A back-reference, so the achievement manager can reach the Controller. The daily
            // reward manager gets the same link further down.
            controller.achievementManager.controller = controller;
            // DatiToast creates a fresh in-memory toast asset whose text is the ToastAchievement
            // translation.
            controller.achievementManager.toastDiamante = DatiToast("ToastAchievement");
            // Four achievements, each tied to an event and a value. Only the last sets
            // controllaUguaglianzaAlValore, with a value of 1.
            controller.achievementManager.listaAchievement = new[]
            {
                new Achievement { idAchievement = EM_GPGSIds.achievement_first_steps, evento = EventoAchievement.PioloScalato, valore = 1 },
                new Achievement { idAchievement = EM_GPGSIds.achievement_story_rookie, evento = EventoAchievement.LivelloCompletato, valore = 5 },
                new Achievement { idAchievement = EM_GPGSIds.achievement_100_meters, evento = EventoAchievement.ArcadeMorto, valore = 100 },
                new Achievement { idAchievement = EM_GPGSIds.achievement_race_monday, evento = EventoAchievement.GaraCompletata, controllaUguaglianzaAlValore = true, valore = 1 }
            };
            // Cross promotion needs 5 launches.
            controller.crossPromotion.accensioniNecessarie = 5;
            // The cross-promotion UI is its own object under the canvas. It holds the video, the
            // video's RawImage preview child and the game-name text.
            controller.crossPromotion.interfaccia = Nuovo("CrossPromotionUI", canvas.transform, typeof(RectTransform));
            controller.crossPromotion.video = Nuovo("VideoCrossPromotion", controller.crossPromotion.interfaccia.transform, typeof(VideoStreaming), typeof(UnityEngine.Video.VideoPlayer)).GetComponent<VideoStreaming>();
            // The VideoPlayer sits on the same object as VideoStreaming, so it is fetched with
            // GetComponent rather than built.
            controller.crossPromotion.video.videoPlayer = controller.crossPromotion.video.GetComponent<UnityEngine.Video.VideoPlayer>();
            controller.crossPromotion.video.rawImage = Nuovo("Anteprima", controller.crossPromotion.video.transform, typeof(RectTransform), typeof(RawImage)).GetComponent<RawImage>();
            controller.crossPromotion.scrittaNomeGioco = Nuovo("NomeGioco", controller.crossPromotion.interfaccia.transform, typeof(RectTransform), typeof(TextMeshProUGUI), typeof(Scritta)).GetComponent<Scritta>();
            // The single game offered by the cross promotion, created in memory with its title,
            // clip, store links and PlayerPrefs key.
            GiocoMoreGames altroGioco = ScriptableObject.CreateInstance<GiocoMoreGames>();
            altroGioco.titoloGioco = "Altro gioco";
            altroGioco.videoClip = Resources.Load<UnityEngine.Video.VideoClip>("MoreGames/AltroGioco");
            altroGioco.linkAndroid = "market://details?id=com.example.altrogioco";
            altroGioco.linkIOS = "itms-apps://itunes.apple.com/app/id284593857";
            altroGioco.chiavePlayerPrefs = "AltroGiocoAperto";
            controller.crossPromotion.listaGiochi = new[] { altroGioco };
            // Watch and not-interested buttons, wired straight to the cross promotion's handlers.
            ScenaModalita.Pulsante(controller.crossPromotion.interfaccia.transform, "Guarda", controller.crossPromotion.BottoneGuardaAppPremuto);
            ScenaModalita.Pulsante(controller.crossPromotion.interfaccia.transform, "NonMiInteressa", controller.crossPromotion.BottoneNonMiInteressaPremuto);
            // The game's own store page, which the rating modal's yes opens.
            paginaStore.diversificaUrl = true;
            // A chained assignment gives url and urlAndroid the same value. urlIOS is set
            // separately, with diversificaUrl turned on above.
            paginaStore.url = paginaStore.urlAndroid = "market://details?id=com.example.gioco";
            paginaStore.urlIOS = "itms-apps://itunes.apple.com/app/id000000000?action=write-review";
            // The install counter posts to the address of the setting the README names, this machine by default.
            DownloadCounter contatoreDownload = Manager<DownloadCounter>(oggettoController);
            // The fallback is used only when the variable is not set at all, because
            // GetEnvironmentVariable returns null for a missing variable.
            contatoreDownload.urlFilePHP = Environment.GetEnvironmentVariable(VariabileContatoreDownload) ?? "http://127.0.0.1:8642/";
            // The counter waits a delay of 1 before posting.
            contatoreDownload.delay = 1f;
            controller.dailyRewardManager.controller = controller;
            DailyRewardManager dailyRewardManager = controller.dailyRewardManager;
            // There are three daily goals, and giorniUnLocco lists the days that unlock each:
            // story on days 1 and 3, arcade on day 2, race on day 4. The arcade goal has two
            // events with their values, 3 games and 50 stars.
            dailyRewardManager.obiettivoStoria = new DailyReward { isAttivo = true, eventoUno = EventoDailyReward.LivelloStoriaCompletato, valoreEventoUno = 1, giorniUnLocco = new List<int> { 1, 3 } };
            dailyRewardManager.obiettivoArcade = new DailyReward { isAttivo = true, eventoUno = EventoDailyReward.PartitaArcadeCompletata, eventoDue = EventoDailyReward.OttieniStelle, valoreEventoUno = 3, valoreEventoDue = 50, giorniUnLocco = new List<int> { 2 } };
            dailyRewardManager.obiettivoRace = new DailyReward { isAttivo = true, eventoUno = EventoDailyReward.CorsaCompletata, valoreEventoUno = 5, eventoDue = EventoDailyReward.SuperaCorsaArrivandoSecondo, giorniUnLocco = new List<int> { 4 } };
            dailyRewardManager.toastDailyReward = DatiToast("ToastDailyReward");
            // Built by the Modale helper. It gets only a yes button, which closes it.
            dailyRewardManager.modaleDailyReward = Modale("ModaleDailyReward", canvas.transform);
            ScenaModalita.Pulsante(dailyRewardManager.modaleDailyReward.transform, "BottoneSi", dailyRewardManager.modaleDailyReward.Chiudi);
            // Eight translated strings for the titles and the subtitle parts of the three goals.
            dailyRewardManager.stringaTitoloStoria = Resources.Load<StringaTradotta>("Traduzioni/DailyRewardTitoloStoria");
            dailyRewardManager.stringaSottotitoloStoriaParteUno = Resources.Load<StringaTradotta>("Traduzioni/DailyRewardStoriaParteUno");
            dailyRewardManager.stringaSottotitoloStoriaParteDue = Resources.Load<StringaTradotta>("Traduzioni/DailyRewardStoriaParteDue");
            dailyRewardManager.stringaTitoloArcade = Resources.Load<StringaTradotta>("Traduzioni/DailyRewardTitoloArcade");
            dailyRewardManager.stringaSottotitoloArcadeParteUno = Resources.Load<StringaTradotta>("Traduzioni/DailyRewardArcadeParteUno");
            dailyRewardManager.stringaSottotitoloArcadeParteDue = Resources.Load<StringaTradotta>("Traduzioni/DailyRewardArcadeParteDue");
            dailyRewardManager.stringaTitoloRace = Resources.Load<StringaTradotta>("Traduzioni/DailyRewardTitoloRace");
            dailyRewardManager.stringaSottotitoloRace = Resources.Load<StringaTradotta>("Traduzioni/DailyRewardRace");

            // The leaderboard ids are one each for story, arcade, best hand and worst hand, plus
            // one per race day from 1 to 7. Those seven days match the seven entries of recordRace
            // in SalvataggioIniziale.
            controller.impostazioniDebug = new ImpostazioniDebug
            {
                idPunteggioStory = "leaderboard_story",
                idPunteggioArcade = "leaderboard_arcade",
                idPunteggioManoMigliore = "leaderboard_mano_migliore",
                idPunteggioManoPeggiore = "leaderboard_mano_peggiore",
                idPunteggioCorsaGiorno1 = "leaderboard_corsa_1",
                idPunteggioCorsaGiorno2 = "leaderboard_corsa_2",
                idPunteggioCorsaGiorno3 = "leaderboard_corsa_3",
                idPunteggioCorsaGiorno4 = "leaderboard_corsa_4",
                idPunteggioCorsaGiorno5 = "leaderboard_corsa_5",
                idPunteggioCorsaGiorno6 = "leaderboard_corsa_6",
                idPunteggioCorsaGiorno7 = "leaderboard_corsa_7",
                mostraAdAlloStartUpAltrimentiVaiSubito = true,
                testBus = "Musiche"
            };
            // Diamonds granted per pack size, from 100 for Tiny to 2500 for Huge.
            controller.quantitaDiamondPacks = new[]
            {
                new QuantitaDiamondPack { tipo = TipoDiamondPack.Tiny, quantita = 100 },
                new QuantitaDiamondPack { tipo = TipoDiamondPack.Medium, quantita = 550 },
                new QuantitaDiamondPack { tipo = TipoDiamondPack.Large, quantita = 1200 },
                new QuantitaDiamondPack { tipo = TipoDiamondPack.Huge, quantita = 2500 }
            };
            // Rating thresholds: 5 launches and story level 3.
            controller.accensioniMinimePerValutazione = 5;
            controller.livelloStoriaMinimoPerValutazione = 3;
            controller.modaleValutazione = modaleValutazione;
            // The interstitial ad threshold is set to 120.
            controller.sogliaInterstitialAd = 120;
            controller.nomeSalvataggio = "Salvataggio";
            controller.nomeSalvataggioCloud = "SalvataggioCloud";
            // Fills the save object the Controller already holds. The method writes into
            // salvataggio's fields, so that object has to exist already.
            SalvataggioIniziale(controller.salvataggio);
            controller.menuIniziale = menuIniziale;
            controller.poolToast = poolToast;
            // Four empty RectTransforms under the canvas mark the toast positions: hidden above,
            // hidden below, shown above and shown below.
            controller.opzioniToast = new Controller.OpzioniToast
            {
                posizioneAltoNascosto = Nuovo("PosizioneAltoNascosto", canvas.transform, typeof(RectTransform)).GetComponent<RectTransform>(),
                posizioneBassoNascosto = Nuovo("PosizioneBassoNascosto", canvas.transform, typeof(RectTransform)).GetComponent<RectTransform>(),
                posizioneAlto = Nuovo("PosizioneAlto", canvas.transform, typeof(RectTransform)).GetComponent<RectTransform>(),
                posizioneBasso = Nuovo("PosizioneBasso", canvas.transform, typeof(RectTransform)).GetComponent<RectTransform>()
            };
            // Resources.Load returns the shared asset, so setting its scritta changes it for
            // everything holding that asset. ScenaMenu sets the same text on the same asset for
            // the main menu's exit toast.
            controller.toastDiProva = Resources.Load<DatiToast>("Toast/ToastEsci");
            controller.toastDiProva.scritta = Resources.Load<StringaTradotta>("Traduzioni/ToastEsci");
            controller.loader = loader;
            controller.spinner = spinner;
            // Runs before anything is woken.
            ScenaNegozio.PrimaScena(controller);

            // Wake order: canvas, then performance objects, then the Controller. Anything that
            // must start hidden is switched off right after the hierarchy holding it wakes.
            Sveglia(canvas);
            // The spinner has been activated once by Sveglia and is now turned off, so it starts
            // hidden.
            spinner.gameObject.SetActive(false);
            Sveglia(prestazioni);
            // Both modals are turned off after waking, so they start closed.
            modaleValutazione.gameObject.SetActive(false);
            dailyRewardManager.modaleDailyReward.gameObject.SetActive(false);
            // The Controller comes last. Its object and the child managers wake only after the
            // canvas and performance objects are already active.
            Sveglia(oggettoController);
            return controller;
        }

        /// <summary>The story selection menu scene, loaded over the first one.</summary>
        public static void CostruisciSelezioneStoria()
        {
            // Builds the menu scene's objects; the main menu that Costruisci returns is not used
            // here.
            ScenaMenu.Costruisci();
        }

        /// <summary>The scene of a story level, named after the level it plays.</summary>
        public static void CostruisciScenaLivello()
        {
            // A ControllerLevel object with no components, woken at once.
            Sveglia(Nuovo("ControllerLivello", null));
        }

        /// <summary>
        /// The save the Controller holds in the scene before any is loaded: one entry per hand and skin,
        /// the Normale hands owned, seven race days.
        /// </summary>
        static void SalvataggioIniziale(Controller.SalvataggioClimbTheLadder salvataggio)
        {
            // Enum.GetValues returns one entry per declared Skin value.
            Skin[] skin = (Skin[])Enum.GetValues(typeof(Skin));
            // Two entries per skin: with 3 skins, for example, the array has 6 entries.
            salvataggio.listaManiSbloccate = new ManoSbloccata[skin.Length * 2];
            // Index i * 2 + j puts both hand types of a skin next to each other. For i = 1, j = 0
            // gives index 2 and j = 1 gives index 3. j is cast to the TipoMano values 0 and 1, and
            // only Normale entries are marked sbloccata.
            for (int i = 0; i < skin.Length; i++)
                for (int j = 0; j < 2; j++)
                    salvataggio.listaManiSbloccate[i * 2 + j] = new ManoSbloccata { skin = skin[i], tipo = (TipoMano)j, sbloccata = skin[i] == Skin.Normale };
            // Seven race records, all starting at 0.
            salvataggio.recordRace = new int[7];
        }

        /// <summary>The toast prefab of the pool: text, icon text and icon.</summary>
        static GameObject PrefabToast()
        {
            // Motore.NuovoPrefab makes the object; a RectTransform is added first so the Toast can
            // keep a reference to it.
            GameObject prefab = Motore.NuovoPrefab("Toast");
            prefab.AddComponent<RectTransform>();
            Toast toast = prefab.AddComponent<Toast>();
            toast.myRectTransform = prefab.GetComponent<RectTransform>();
            toast.scritta = Testo("Scritta", prefab.transform);
            toast.scrittaIcona = Testo("ScrittaIcona", prefab.transform);
            toast.icona = Nuovo("Icona", prefab.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            // Nuovo left the children inactive, so every object, the root included, is turned on
            // before the prefab is handed to the pool.
            foreach (Transform t in prefab.GetComponentsInChildren<Transform>(true)) t.gameObject.SetActive(true);
            return prefab;
        }

        /// <summary>A modal with its title, subtitle and yes/no texts.</summary>
        static Modale Modale(string nome, Transform padre)
        {
            // Only the four text children are built here; callers add whatever buttons the modal
            // needs.
            Modale modale = Nuovo(nome, padre, typeof(RectTransform), typeof(Modale)).GetComponent<Modale>();
            modale.scrittaTitolo = Testo("Titolo", modale.transform);
            modale.scrittaSottotitolo = Testo("Sottotitolo", modale.transform);
            modale.scrittaBottoneSi = Testo("Si", modale.transform);
            modale.scrittaBottoneNo = Testo("No", modale.transform);
            return modale;
        }

        /// <summary>A toast asset whose text is the translation of that name.</summary>
        static DatiToast DatiToast(string traduzione)
        {
            // Each call creates a separate in-memory asset, so two toasts never share one
            // DatiToast.
            DatiToast datiToast = ScriptableObject.CreateInstance<DatiToast>();
            datiToast.scritta = Resources.Load<StringaTradotta>("Traduzioni/" + traduzione);
            return datiToast;
        }

        static T Manager<T>(GameObject padre) where T : Component
        {
            // The child is named after the type's short name: Manager<AdManager> makes a child
            // named AdManager.
            return Nuovo(typeof(T).Name, padre.transform, typeof(T)).GetComponent<T>();
        }

        internal static AudioClip Suono(string nome)
        {
            // Suono("Indietro") loads Suoni/Indietro, and gives null if no such clip exists.
            return Resources.Load<AudioClip>("Suoni/" + nome);
        }

        internal static TMP_Text Testo(string nome, Transform padre)
        {
            // The component added is TextMeshProUGUI, returned through its TMP_Text base type.
            return Nuovo(nome, padre, typeof(RectTransform), typeof(TextMeshProUGUI)).GetComponent<TMP_Text>();
        }

        /// <summary>A new object under padre, inactive until its scene is woken.</summary>
        internal static GameObject Nuovo(string nome, Transform padre, params Type[] componenti)
        {
            // A new GameObject starts active, so it is switched off before any component is added.
            // Components added to an inactive object do not wake until Sveglia or AttivaFigli
            // activates them.
            var oggetto = new GameObject(nome);
            oggetto.SetActive(false);
            // With false, SetParent keeps the local position, rotation and scale rather than the
            // world ones. A null padre leaves the object at the scene root.
            if (padre != null) oggetto.transform.SetParent(padre, false);
            // With no types given, the object stays empty, as with ControllerLivello.
            foreach (Type tipo in componenti) oggetto.AddComponent(tipo);
            return oggetto;
        }

        /// <summary>Wakes a built hierarchy as a loaded scene does: every object active once it is wired.</summary>
        internal static void Sveglia(GameObject radice)
        {
            // Passing true includes inactive objects. The list starts with radice and then its
            // descendants, parents before children, and everything turns on, so callers switch off
            // afterwards whatever should start hidden.
            foreach (Transform t in radice.GetComponentsInChildren<Transform>(true)) t.gameObject.SetActive(true);
        }

        internal static ParticleSystem Particelle(string nome, Transform padre)
        {
            // A child object holding only a ParticleSystem.
            return Nuovo(nome, padre, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        }

        internal static Transizione Transizione(string nome, Transform padre)
        {
            // A RectTransform child holding only a Transizione, with no animations set.
            return Nuovo(nome, padre, typeof(RectTransform), typeof(Transizione)).GetComponent<Transizione>();
        }

        /// <summary>
        /// The entrance and exit that a menu's, the loader's or a popup's transition holds: it grows from half its size, and
        /// shrinks back, in a fifth of a second. A menu's transition is static: the menu switches itself off once it is out.
        /// </summary>
        internal static Transizione Animata(Transizione transizione, bool statico = false)
        {
            // Turns on both the entrance and the exit.
            transizione.ENTRATA = transizione.USCITA = true;
            transizione.statico = statico;
            // Assigning fields through the foreach variable compiles only because
            // AnimazioneCompleta is a reference type, so these edits land in the transition's own
            // two animation objects.
            foreach (Transizione.AnimazioneCompleta animazione in new[] { transizione.animazioneEntrata, transizione.animazioneUscita })
            {
                animazione.SCALA = true;
                // Vector3.one * 0.5 is (0.5, 0.5, 0.5), half the size on every axis.
                animazione.scala.scala = Vector3.one * 0.5f;
                animazione.scala.parametri.durata = 0.2f;
            }
            return transizione;
        }

        /// <summary>The touch surface of a carousel: a finger's press, drag and release scroll it (inspector calls, which a menu made afresh keeps).</summary>
        internal static Touchable AreaTocco(GestoreCarosello carosello)
        {
            // The touch area is a child of the carousel.
            Touchable area = Nuovo("AreaTocco", carosello.transform, typeof(RectTransform), typeof(Touchable)).GetComponent<Touchable>();
            // Inizializza is called before eventiTocco's events are used below.
            area.Inizializza();
            // Persistent listeners are stored in the event the same way calls set in the inspector
            // are, unlike runtime AddListener calls. Press, begin-drag, drag and release each go
            // to the matching carousel handler.
            UnityEditor.Events.UnityEventTools.AddPersistentListener(area.eventiTocco.onPress, carosello.OnPressScroller);
            UnityEditor.Events.UnityEventTools.AddPersistentListener(area.eventiTocco.onBeginDrag, carosello.OnBeginDragScroller);
            UnityEditor.Events.UnityEventTools.AddPersistentListener(area.eventiTocco.onDrag, carosello.OnKeepScroller);
            UnityEditor.Events.UnityEventTools.AddPersistentListener(area.eventiTocco.onRelease, carosello.OnReleaseScroller);
            return area;
        }

        internal static void AttivaFigli(GameObject prefab)
        {
            // Every child is turned on while the root stays off, and then the root is turned on
            // last, so the whole prefab wakes in one step.
            foreach (Transform t in prefab.GetComponentsInChildren<Transform>(true)) if (t != prefab.transform) t.gameObject.SetActive(true);
            prefab.SetActive(true);
        }
    }
}
