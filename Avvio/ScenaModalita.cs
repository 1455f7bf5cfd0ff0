using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

using static Avvio.Scena;

namespace Avvio
{
    /// <summary>
    /// The modes' part of the scenes, built in code as their scene files would: in the menu scene the story carousel
    /// and the arcade and race menus with their play buttons; the "Arcade" and "Race" scenes, each the level scene with
    /// its mode's result screen (the arcade one also with the level editor that generates its blocks and the checkpoint
    /// balloon, the race one with the race level it holds).
    /// </summary>
    public static class ScenaModalita
    {
        /// <summary>The race level the "Race" scene holds.</summary>
        public const string LivelloRace = "Asset_Livelli_Race/Race";

        /// <summary>Registers the scenes the arcade and race menus load.</summary>
        public static void Registra()
        {
            SceneManager.RegistraScena(Modalita.Arcade.ToString(), () => CostruisciArcade());
            SceneManager.RegistraScena(Modalita.Race.ToString(), () => CostruisciRace());
        }

        /// <summary>Wires the story, arcade and race menus that the menu scene lists.</summary>
        public static void MenuDellaScena(ControllerMenu controllerMenu)
        {
            MenuStory story = (MenuStory)controllerMenu.PrendiMenu(TipoMenu.Story);
            story.carosello = Nuovo("Carosello", story.transform, typeof(GestoreCarosello)).GetComponent<GestoreCarosello>();
            story.carosello.blocco = Nuovo("Blocco", story.carosello.transform).transform;
            story.carosello.curvaInerzia = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
            AreaTocco(story.carosello);
            story.prefabScheda = PrefabSchedaStory();
            // The menu's flying object shows the balloon while a sky card is in focus.
            OggettoVolante volante = Nuovo("OggettoVolante", story.transform, typeof(OggettoVolante)).GetComponent<OggettoVolante>();
            volante.isMenu = true;
            volante.frequenzaAggiornamentoControllo = 0.5f;
            volante.listaOggettiSpawnati = new List<OggettoVolante.CoppiaAmbientazioneGameObject> { new OggettoVolante.CoppiaAmbientazioneGameObject { ambientazione = Ambientazione.Cielo, oggettoSpawnato = Nuovo("Mongolfiera", volante.transform) } };
            story.oggettiVolanti = new[] { volante };

            MenuArcade arcade = (MenuArcade)controllerMenu.PrendiMenu(TipoMenu.Arcade);
            Pulsante(arcade.transform, "Play", arcade.PremiPulsantePlay);

            MenuRace race = (MenuRace)controllerMenu.PrendiMenu(TipoMenu.Race);
            race.linkVideo = new[] { "http://127.0.0.1/race.mp4" };
            race.posterAnimato = Nuovo("PosterAnimato", race.transform, typeof(RectTransform), typeof(Transizione)).GetComponent<Transizione>();
            race.videoStreaming = Nuovo("Video", race.transform, typeof(RectTransform), typeof(VideoStreaming), typeof(VideoPlayer)).GetComponent<VideoStreaming>();
            race.videoStreaming.onStart = false;
            race.videoStreaming.rawImage = Nuovo("Anteprima", race.videoStreaming.transform, typeof(RectTransform), typeof(RawImage)).GetComponent<RawImage>();
            race.playerVideo = race.videoStreaming.GetComponent<VideoPlayer>();
            race.scrittaTempo = Testo("Tempo", race.transform);
            race.scrittaGiorno = Testo("Giorno", race.transform);
            race.bottoneLeaderboard = BottoneLeaderboard(race.transform);
            Pulsante(race.transform, "Play", race.PremiPulsantePlay);

            BottoneDailyReward(story.transform, Modalita.Story);
            BottoneDailyReward(arcade.transform, Modalita.Arcade);
            BottoneDailyReward(race.transform, Modalita.Race);
        }

        /// <summary>A mode menu's daily reward button, with its badge and its "come back tomorrow" text.</summary>
        static void BottoneDailyReward(Transform menu, Modalita modalita)
        {
            BottoneRotondo bottone = Nuovo("DailyReward", menu, typeof(RectTransform), typeof(BottoneRotondo)).GetComponent<BottoneRotondo>();
            Pulsante(bottone.gameObject, bottone.RitiraDailyReward);
            bottone.tipoBottone = BottoneRotondo.TipoBottone.DailyReward;
            bottone.modalita = modalita;
            bottone.badge = Nuovo("Badge", bottone.transform, typeof(RectTransform));
            bottone.scrittaComeBackTomorrow = Testo("ComeBackTomorrow", bottone.transform).gameObject;
        }

        /// <summary>The story card: its first child holds the card, its button, background, stars, lock and play icon.</summary>
        static GameObject PrefabSchedaStory()
        {
            GameObject prefab = Motore.NuovoPrefab("SchedaStory");
            GameObject grafica = Nuovo("Grafica", prefab.transform, typeof(SpriteRenderer), typeof(SchedaCaroselloStory), typeof(Bottone));
            SchedaCaroselloStory scheda = grafica.GetComponent<SchedaCaroselloStory>();
            scheda.sfondo = grafica.GetComponent<SpriteRenderer>();
            scheda.bottone = grafica.GetComponent<Bottone>();
            scheda.bottone.Attiva(true);
            scheda.scritta = Nuovo("Scritta", grafica.transform, typeof(TextMeshPro)).GetComponent<TMP_Text>();
            scheda.stelline = new GameObject[3];
            for (int i = 0; i < 3; i++) scheda.stelline[i] = Nuovo("Stellina_" + i, grafica.transform);
            scheda.distanzaStelline = 0.5f;
            scheda.lucchetto = Nuovo("Lucchetto", grafica.transform);
            scheda.iconaPlay = Nuovo("IconaPlay", grafica.transform);
            scheda.coloreBloccato = Color.gray;
            foreach (Transform t in prefab.GetComponentsInChildren<Transform>(true)) t.gameObject.SetActive(true);
            return prefab;
        }

        /// <summary>A button of a menu, modal or result screen that calls premi on a tap.</summary>
        internal static GameObject Pulsante(Transform padre, string nome, UnityAction premi)
        {
            return Pulsante(Nuovo(nome, padre, typeof(RectTransform)), premi);
        }

        /// <summary>
        /// Makes the object a button that calls each of premi on a tap: an inspector call where it is a public method of an
        /// object of the scene, which a menu made afresh from its copy keeps, else a listener the scene adds.
        /// </summary>
        internal static GameObject Pulsante(GameObject oggetto, params UnityAction[] premi)
        {
            Bottone bottone = oggetto.AddComponent<Bottone>();
            bottone.Attiva(true);
            bottone.AttivaInterazione();
            foreach (UnityAction azione in premi)
                if (azione.Target is UnityEngine.Object && azione.Method.IsPublic) UnityEditor.Events.UnityEventTools.AddPersistentListener(bottone.callback.onTap.evento, azione);
                else bottone.callback.onTap.AddRuntimeListener(azione);
            return oggetto;
        }

        /// <summary>
        /// The arcade scene: the level scene with no level of its own (the editor generates it from the setting's
        /// arcade pieces in a container kept out of play), the checkpoint balloon and the arcade result screen.
        /// </summary>
        public static ControllerLivello CostruisciArcade()
        {
            ControllerLivello controllerLivello = ScenaLivello.Costruisci(ScriptableObject.CreateInstance<Livello>());
            controllerLivello.livello = null;
            controllerLivello.altezzaBase = controllerLivello.altezzaVeraBase;

            EditorLivelli editor = Nuovo("EditorLivelli", null, typeof(EditorLivelli)).GetComponent<EditorLivelli>();
            editor.controllerLivello = controllerLivello;
            editor.containerPioli = Nuovo("PioliGenerati", editor.transform).transform;
            editor.asteLaterali = Nuovo("AsteLaterali", editor.transform).transform;
            editor.traguardo = Nuovo("Traguardo", editor.transform).transform;
            editor.materialeCielo = Resources.Load<Material>("Cielo");
            editor.materialeUber = Resources.Load<Material>("Uber");
            editor.containerOggettiVolanti = Nuovo("OggettiVolanti", editor.transform).transform;
            editor.containerOggettiAllaBase = Nuovo("OggettiAllaBase", editor.transform).transform;
            editor.containerOggettiAncoratiAlGiocatore = Nuovo("OggettiAncorati", editor.transform).transform;
            editor.containerOggettiPermanenti = Nuovo("OggettiPermanenti", editor.transform).transform;
            editor.containerOggettiTunnel = new[] { Nuovo("TunnelSinistra", editor.transform).transform, Nuovo("TunnelDestra", editor.transform).transform };
            editor.prefabPioli = new[] { controllerLivello.prefabPiolo.gameObject };
            editor.ambientazione = Risorse.PrendiAssetAmbientazione(Ambientazione.Cielo);
            editor.nomeLivello = Modalita.Arcade.ToString();
            editor.mosseConsentite = new DatiMosseConsentite { saliAttivo = true, scendiAttivo = true, scambiaManiAttivo = true, saltaAttivo = true, shimmyAttivo = true, appendiAttivo = true };
            controllerLivello.editorLivelli = editor;

            GameObject palloncino = Motore.NuovoPrefab("CheckPointArcade");
            CheckPointArcade checkPoint = palloncino.AddComponent<CheckPointArcade>();
            checkPoint.distanzaCheckPoint = editor.ambientazione.pezziArcadeDifficoltaMassima.lunghezzaDesiderata * Costanti.distanzaPioliY;
            checkPoint.particelle = Nuovo("Particelle", palloncino.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            checkPoint.mesh = Nuovo("Palloncino", palloncino.transform);
            checkPoint.mesh.SetActive(true);
            checkPoint.scrittaMetriPercorsi = Nuovo("Giorni", checkPoint.mesh.transform, typeof(TextMeshPro)).GetComponent<TMP_Text>();
            checkPoint.scrittaMetriPercorsi.gameObject.SetActive(true);
            palloncino.SetActive(true);
            controllerLivello.prefabCheckPointArcade = checkPoint;

            MenuPostArcade menu = Nuovo("MenuPostArcade", controllerLivello.interfaccia.transform.parent, typeof(RectTransform), typeof(MenuPostArcade)).GetComponent<MenuPostArcade>();
            menu.tipoMenu = TipoMenu.PostArcade;
            Animata(Transizione("Transizione", menu.transform), true);
            menu.scrittaPunteggio = Testo("Punteggio", menu.transform);
            menu.scrittaPunteggioRecord = Testo("Record", menu.transform);
            menu.gruppoPunteggio = Nuovo("GruppoPunteggio", menu.transform, typeof(RectTransform));
            menu.intercettatore = Nuovo("Intercettatore", menu.transform, typeof(RectTransform));
            menu.polaroid = Polaroid(menu.transform);
            menu.modaleRewardedAd = Nuovo("ModaleRinasci", menu.transform, typeof(RectTransform), typeof(Modale)).GetComponent<Modale>();
            menu.modaleRewardedAd.scrittaTitolo = Testo("Titolo", menu.modaleRewardedAd.transform);
            menu.modaleRewardedAd.scrittaSottotitolo = Testo("Sottotitolo", menu.modaleRewardedAd.transform);
            menu.modaleRewardedAd.scrittaBottoneSi = Testo("Si", menu.modaleRewardedAd.transform);
            menu.modaleRewardedAd.scrittaBottoneNo = Testo("No", menu.modaleRewardedAd.transform);
            menu.modaleRewardedAd.iconaSi = Nuovo("IconaSi", menu.modaleRewardedAd.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            Pulsante(menu.modaleRewardedAd.transform, "BottoneSi", menu.ModaleCerto);
            Pulsante(menu.modaleRewardedAd.transform, "BottoneNo", menu.ModaleNo);
            menu.datiModaleRinasci = ScriptableObject.CreateInstance<DatiModale>();
            menu.datiModaleRinasci.titolo = Resources.Load<StringaTradotta>("Traduzioni/RinasciTitolo");
            menu.datiModaleRinasci.sottotitolo = Resources.Load<StringaTradotta>("Traduzioni/RinasciSottotitolo");
            menu.datiModaleRinasci.si = Resources.Load<StringaTradotta>("Traduzioni/RinasciSi");
            menu.datiModaleRinasci.no = Resources.Load<StringaTradotta>("Traduzioni/RinasciNo");
            menu.bloccoNewRecord = Transizione("NewRecord", menu.transform);
            menu.bloccoYourBest = Transizione("YourBest", menu.transform);
            menu.particelleNewRecord = Nuovo("ParticelleNewRecord", menu.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            menu.suonoNewRecord = Suono("NewRecord");
            menu.suonoMeh = Suono("Meh");
            menu.gruppoInferiore = Transizione("GruppoInferiore", menu.transform);
            menu.gruppoSuperiore = Transizione("GruppoSuperiore", menu.transform);
            PulsantiRisultati(menu.gruppoInferiore.transform, menu.PulsanteReset, menu.PulsanteHome, menu.PulsanteShop);
            controllerLivello.menuPostArcade = menu;

            editor.gameObject.SetActive(true);
            Sveglia(menu.gameObject, menu.polaroid.gameObject, menu.modaleRewardedAd.gameObject, menu.bloccoNewRecord.gameObject, menu.bloccoYourBest.gameObject);
            return controllerLivello;
        }

        /// <summary>The race scene: the level scene holding the race level, with the race result screen.</summary>
        public static ControllerLivello CostruisciRace()
        {
            ControllerLivello controllerLivello = ScenaLivello.Costruisci(Resources.Load<Livello>(LivelloRace));

            MenuPostRace menu = Nuovo("MenuPostRace", controllerLivello.interfaccia.transform.parent, typeof(RectTransform), typeof(MenuPostRace)).GetComponent<MenuPostRace>();
            menu.tipoMenu = TipoMenu.PostRace;
            Animata(Transizione("Transizione", menu.transform), true);
            menu.scrittaTempo = Testo("Tempo", menu.transform);
            menu.labelUnitaDiMisura = Testo("UnitaDiMisura", menu.transform);
            menu.intercettatore = Nuovo("Intercettatore", menu.transform, typeof(RectTransform));
            menu.scrittaTempoMigliore = Testo("TempoMigliore", menu.transform);
            menu.bloccoNewRecord = Nuovo("NewRecord", menu.transform, typeof(RectTransform));
            menu.bloccoYourBest = Nuovo("YourBest", menu.transform, typeof(RectTransform));
            menu.particelleNewRecord = Nuovo("ParticelleNewRecord", menu.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            menu.suonoNewRecord = Suono("NewRecord");
            menu.suonoMeh = Suono("Meh");
            menu.gruppoInferiore = Transizione("GruppoInferiore", menu.transform);
            menu.gruppoSuperiore = Transizione("GruppoSuperiore", menu.transform);
            menu.gruppoPunteggio = Transizione("GruppoPunteggio", menu.transform);
            menu.polaroid = Polaroid(menu.transform);
            menu.bottoneLeaderboard = BottoneLeaderboard(menu.gruppoInferiore.transform);
            PulsantiRisultati(menu.gruppoInferiore.transform, menu.PulsanteReset, menu.PulsanteHome, menu.PulsanteShop);
            controllerLivello.menuPostRace = menu;

            Sveglia(menu.gameObject, menu.polaroid.gameObject, menu.bloccoNewRecord, menu.bloccoYourBest);
            return controllerLivello;
        }

        /// <summary>
        /// The round leaderboard button of the race screens: the race has a board a weekday, which a scene can't name, so
        /// it opens the service's view of every board.
        /// </summary>
        static BottoneRotondo BottoneLeaderboard(Transform padre)
        {
            BottoneLeaderboard bottone = Nuovo("BottoneLeaderboard", padre, typeof(RectTransform), typeof(BottoneLeaderboard)).GetComponent<BottoneLeaderboard>();
            Pulsante(bottone.gameObject, bottone.Apri);
            bottone.idLeaderboard = null;
            BottoneRotondo rotondo = bottone.gameObject.AddComponent<BottoneRotondo>();
            rotondo.tipoBottone = BottoneRotondo.TipoBottone.Leaderboard;
            rotondo.idLeaderboard = null;
            return rotondo;
        }

        /// <summary>The result screen's lower bar: the buttons that restart the mode, go home and open the shop.</summary>
        static void PulsantiRisultati(Transform gruppoInferiore, UnityAction reset, UnityAction home, UnityAction shop)
        {
            Pulsante(gruppoInferiore, "Reset", reset);
            Pulsante(gruppoInferiore, "Home", home);
            Pulsante(gruppoInferiore, "Shop", shop);
        }

        /// <summary>
        /// The share polaroid of a result screen: the clip player, loading spinner and thumbnail, the share button and its
        /// label, and the button that closes it.
        /// </summary>
        internal static PolaroidShare Polaroid(Transform padre)
        {
            PolaroidShare polaroid = Nuovo("Polaroid", padre, typeof(RectTransform), typeof(PolaroidShare)).GetComponent<PolaroidShare>();
            polaroid.clipPlayer = Nuovo("Clip", polaroid.transform, typeof(RectTransform), typeof(EasyMobile.ClipPlayerUI)).GetComponent<EasyMobile.ClipPlayerUI>();
            polaroid.spinnerLoading = Nuovo("Spinner", polaroid.transform, typeof(RectTransform));
            polaroid.thumbnailLoading = Nuovo("Thumbnail", polaroid.transform, typeof(RectTransform), typeof(RawImage)).GetComponent<RawImage>();
            polaroid.bottone = Pulsante(polaroid.transform, "Condividi", polaroid.Condividi).AddComponent<Image>().GetComponent<Bottone>();
            polaroid.scrittaShare = Nuovo("ScrittaShare", polaroid.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
            Pulsante(polaroid.transform, "Chiudi", polaroid.Chiudi);
            return polaroid;
        }

        /// <summary>A new object under padre, inactive until its scene is woken.</summary>

        /// <summary>
        /// Wakes what a result screen holds, the screen itself and the parts it shows later staying off until its
        /// mode ends.
        /// </summary>
        static void Sveglia(GameObject schermata, params GameObject[] spenti)
        {
            foreach (Transform t in schermata.GetComponentsInChildren<Transform>(true))
                if (t.gameObject != schermata && Array.IndexOf(spenti, t.gameObject) < 0) t.gameObject.SetActive(true);
        }
    }
}
