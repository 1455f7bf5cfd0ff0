/*
 * Builds the story selection menu scene and its prefabs in code. Costruisci creates the camera,
 * the event system, the canvas and the ControllerMenu, builds the main menu through Menu, then
 * builds one menu per entry of menuDellaScena, each with a back command. The helper methods fill
 * in the achievements, leaderboard, credits and options menus, and ScenaModalita and ScenaNegozio
 * add their own parts. Objects collected in the spenti list stay inactive when the canvas is
 * woken, and everything else turns on. PrefabMoreGames builds the more-games prefab that
 * Scena.Prepara registers.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using static Avvio.Scena;

namespace Avvio
{
    /// <summary>
    /// The menu scene that the start changes to (TipoMenu.StorySelection), built in code as its scene file would:
    /// the event system, the scene's menu manager and, under the canvas, the menus the main menu's cards open.
    /// The main menu is the one active when the scene loads; every other menu waits inactive until it is entered.
    /// </summary>
    public static class ScenaMenu
    {
        /// <summary>The other menus of the scene, each with the component of its TipoMenu.</summary>
        static readonly Dictionary<TipoMenu, System.Type> menuDellaScena = new Dictionary<TipoMenu, System.Type>
        {
            { TipoMenu.Story, typeof(MenuStory) },
            { TipoMenu.Arcade, typeof(MenuArcade) },
            { TipoMenu.Race, typeof(MenuRace) },
            { TipoMenu.Collection, typeof(MenuCollections) },
            { TipoMenu.Options, typeof(MenuOptions) },
            { TipoMenu.Leaderboard, typeof(MenuLeaderboard) },
            { TipoMenu.Achievement, typeof(MenuAchievement) },
            { TipoMenu.Credits, typeof(MenuCredits) },
            { TipoMenu.Shop, typeof(MenuShop) },
            { TipoMenu.BlackMarket, typeof(MenuBlackMarket) }
        };

        /// <summary>Builds the scene and wakes it; returns the main menu.</summary>
        public static MenuMain Costruisci()
        {
            // The camera is left at the origin, active, and no reference to it is kept.
            new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
            // The event system, canvas and ControllerMenu are all created inactive and activated
            // together at the end.
            GameObject eventSystem = Nuovo("EventSystem", null, typeof(EventSystem));
            GameObject canvas = Nuovo("MenuStorySelection", null, typeof(RectTransform), typeof(Canvas));
            ControllerMenu controllerMenu = Nuovo("ControllerMenu", null, typeof(ControllerMenu)).GetComponent<ControllerMenu>();

            // Menu also adds the main menu to controllerMenu.listaMenu.
            MenuMain menuMain = Menu(TipoMenu.Main, typeof(MenuMain), canvas.transform, controllerMenu).GetComponent<MenuMain>();
            // The carousel is a child of the main menu, and Blocco is an empty child transform of
            // the carousel.
            menuMain.carosello = Nuovo("Carosello", menuMain.transform, typeof(GestoreCarosello)).GetComponent<GestoreCarosello>();
            menuMain.carosello.blocco = Nuovo("Blocco", menuMain.carosello.transform).transform;
            // An ease-in-out curve running from (0, 0) to (1, 1) for the carousel's inertia.
            menuMain.carosello.curvaInerzia = AnimationCurve.EaseInOut(0, 0, 1, 1);
            AreaTocco(menuMain.carosello);
            // The card prefab the main menu instantiates for each entry of datiSchedeCarosello.
            menuMain.prefabScheda = PrefabScheda();
            // Loads eight card assets, MenuMain/Scheda_0 to Scheda_7. A missing one would give a
            // null dati, and the next line would throw on it.
            for (int i = 0; i < 8; i++)
            {
                DatiSchedaCaroselloMain dati = Resources.Load<DatiSchedaCaroselloMain>("MenuMain/Scheda_" + i);
                // The text path ends with the card's destinazione. If destinazione prints as Shop,
                // the path is Traduzioni/MenuShop. Since the card asset is shared, this sets its
                // text in memory for every holder.
                dati.scritta = Resources.Load<StringaTradotta>("Traduzioni/Menu" + dati.destinazione);
                menuMain.datiSchedeCarosello.Add(dati);
            }
            menuMain.toastEsci = Resources.Load<DatiToast>("Toast/ToastEsci");
            // The same asset and text that Scena.CostruisciPrimaScena sets on
            // controller.toastDiProva.
            menuMain.toastEsci.scritta = Resources.Load<StringaTradotta>("Traduzioni/ToastEsci");
            // The main menu's back key is wired with a runtime AddListener, not a persistent one
            // like the other menus' back keys.
            menuMain.GetComponent<TastoBack>().callback.AddListener(menuMain.PremiTastoBack);

            // Objects that must stay inactive when the canvas wakes. ScenaNegozio receives the
            // same list further down.
            var spenti = new List<GameObject>();
            foreach (KeyValuePair<TipoMenu, System.Type> menu in menuDellaScena)
            {
                MenuInterfaccia altroMenu = Menu(menu.Key, menu.Value, canvas.transform, controllerMenu);
                ComandoMenu indietro = Nuovo("Indietro", altroMenu.transform, typeof(ComandoMenu)).GetComponent<ComandoMenu>();
                indietro.comando = ComandoMenu.TipoComando.Cambia;
                indietro.menuDestinazione = TipoMenu.Main;
                UnityEditor.Events.UnityEventTools.AddPersistentListener(altroMenu.GetComponent<TastoBack>().callback, indietro.Esegui);
                spenti.Add(altroMenu.gameObject);
            }
            ((MenuArcade)controllerMenu.PrendiMenu(TipoMenu.Arcade)).scrittaPunteggio = Testo("Punteggio", controllerMenu.PrendiMenu(TipoMenu.Arcade).transform);
            ScenaModalita.MenuDellaScena(controllerMenu);
            MenuServizi(controllerMenu);
            MenuCredits crediti = (MenuCredits)controllerMenu.PrendiMenu(TipoMenu.Credits);
            // The credits turn at a speed of 180 and for a time of 3.
            crediti.velocitaGirata = 180f;
            crediti.tempoGirata = 3f;
            crediti.cornice = Nuovo("Cornice", crediti.transform, typeof(RectTransform));
            crediti.fotoGarvedex = Nuovo("FotoGarvedex", crediti.cornice.transform, typeof(RectTransform), typeof(UnityEngine.UI.Image));
            crediti.fotoObvalix = Nuovo("FotoObvalix", crediti.cornice.transform, typeof(RectTransform), typeof(UnityEngine.UI.Image));
            // Only the second photo is added to spenti, so the first one is the one shown when the
            // credits open.
            spenti.Add(crediti.fotoObvalix);
            ScenaModalita.Pulsante(crediti.transform, "MoreGames", crediti.MostraMoreGames);
            // Finds the back command the loop created under the credits and points it at Options,
            // the menu whose button opens the credits.
            crediti.transform.Find("Indietro").GetComponent<ComandoMenu>().menuDestinazione = TipoMenu.Options;
            MenuOpzioni((MenuOptions)controllerMenu.PrendiMenu(TipoMenu.Options));

            // The shop menus are added last and can put their own objects into spenti before the
            // wake.
            ScenaNegozio.MenuDellaScena(controllerMenu, spenti);

            // The main menu is recorded as the active one, matching the only menu left on at wake.
            controllerMenu.menuAttivo = menuMain;
            controllerMenu.tipoMenuAttivo = TipoMenu.Main;

            eventSystem.SetActive(true);
            controllerMenu.gameObject.SetActive(true);
            // Children of a menu in spenti are still turned on, but they stay inactive in the
            // hierarchy under their parent, so entering that menu later only needs its root turned
            // on.
            foreach (Transform t in canvas.GetComponentsInChildren<Transform>(true))
                if (!spenti.Contains(t.gameObject)) t.gameObject.SetActive(true);
            return menuMain;
        }

        /// <summary>
        /// A menu under the canvas: its component, the back key, and the first child with the transition it enters
        /// and leaves through; the scene's menu manager lists it.
        /// </summary>
        static MenuInterfaccia Menu(TipoMenu tipo, System.Type componente, Transform canvas, ControllerMenu controllerMenu)
        {
            // The object is named after the type, for example MenuStory for TipoMenu.Story.
            GameObject oggetto = Nuovo("Menu" + tipo, canvas, typeof(RectTransform));
            // The first child is the menu's transition, made static so the menu switches itself
            // off once it is out.
            Animata(Transizione("Transizione", oggetto.transform), true);
            // The cast throws InvalidCastException if componente is not a MenuInterfaccia type.
            MenuInterfaccia menu = (MenuInterfaccia)oggetto.AddComponent(componente);
            menu.tipoMenu = tipo;
            // Every menu gets a back key that plays its sound.
            oggetto.AddComponent<TastoBack>().suono = true;
            // Listing the menu here is what lets PrendiMenu find it by its type.
            controllerMenu.listaMenu.Add(menu);
            return menu;
        }

        /// <summary>
        /// The achievements menu, with its round button to the service's achievements view and the button to the leaderboard
        /// menu, which lists its five boards in rows.
        /// </summary>
        static void MenuServizi(ControllerMenu controllerMenu)
        {
            MenuAchievement achievement = (MenuAchievement)controllerMenu.PrendiMenu(TipoMenu.Achievement);
            // The round button's press calls its own Apri.
            achievement.bottoneAchievement = Nuovo("BottoneAchievement", achievement.transform, typeof(RectTransform), typeof(BottoneAchievement)).GetComponent<BottoneAchievement>();
            ScenaModalita.Pulsante(achievement.bottoneAchievement.gameObject, achievement.bottoneAchievement.Apri);
            // A button that changes to the leaderboard menu.
            ComandoMenu versoLeaderboard = Nuovo("Leaderboard", achievement.transform, typeof(RectTransform), typeof(ComandoMenu)).GetComponent<ComandoMenu>();
            ScenaModalita.Pulsante(versoLeaderboard.gameObject, versoLeaderboard.Esegui);
            versoLeaderboard.comando = ComandoMenu.TipoComando.Cambia;
            versoLeaderboard.menuDestinazione = TipoMenu.Leaderboard;

            MenuLeaderboard leaderboard = (MenuLeaderboard)controllerMenu.PrendiMenu(TipoMenu.Leaderboard);
            // The leaderboard's back command returns to Achievement, the menu that opens it,
            // instead of Main.
            leaderboard.transform.Find("Indietro").GetComponent<ComandoMenu>().menuDestinazione = TipoMenu.Achievement;
            // Rows start at an offset of 300 with a spacing of -150, under the Righe container.
            leaderboard.offsetRighe = 300f;
            leaderboard.distanzaRighe = -150f;
            leaderboard.container = Nuovo("Righe", leaderboard.transform, typeof(RectTransform)).transform;
            leaderboard.datiLeaderboard = new DatiLeaderboard[5];
            // Loads five leaderboard assets, Leaderboard/Leaderboard_0 to Leaderboard_4.
            for (int i = 0; i < 5; i++) leaderboard.datiLeaderboard[i] = Resources.Load<DatiLeaderboard>("Leaderboard/Leaderboard_" + i);
            // The row prefab holds a title, a description, an image and a press button wired to
            // the row's own Premi.
            GameObject riga = Motore.NuovoPrefab("RigaLeaderboard");
            riga.AddComponent<RectTransform>();
            RigaLeaderboard logica = riga.AddComponent<RigaLeaderboard>();
            logica.scrittaTitolo = Testo("Titolo", riga.transform);
            logica.scrittaDescrizione = Testo("Descrizione", riga.transform);
            logica.immagine = Nuovo("Immagine", riga.transform, typeof(RectTransform), typeof(UnityEngine.UI.Image)).GetComponent<UnityEngine.UI.Image>();
            ScenaModalita.Pulsante(riga.transform, "Premi", logica.Premi);
            // Turns on the row's children and then its root, so the prefab is complete and active
            // before it is stored.
            AttivaFigli(riga);
            leaderboard.prefabRigaLeaderboard = riga;
        }

        /// <summary>
        /// The more-games screen as the Resources folder holds it: a canvas with the window that enters and leaves through
        /// its transition, the scrolled list its cards go in, the video limits, the close button and two placeholder games.
        /// </summary>
        public static GameObject PrefabMoreGames()
        {
            GameObject prefab = Motore.NuovoPrefab("MoreGames");
            prefab.AddComponent<RectTransform>();
            prefab.AddComponent<Canvas>();
            MoreGames moreGames = prefab.AddComponent<MoreGames>();
            // The window is a child transition that holds every other part of the screen.
            moreGames.transizione = Transizione("Finestra", prefab.transform);
            moreGames.transizione.ENTRATA = moreGames.transizione.USCITA = true;
            // A chained assignment makes the entrance and the exit one and the same
            // AnimazioneCompleta object, so changing one changes the other. It scales from zero
            // over 0.3.
            moreGames.transizione.animazioneEntrata = moreGames.transizione.animazioneUscita = new Transizione.AnimazioneCompleta
            {
                SCALA = true,
                scala = new Transizione.AnimazioneScala { scala = Vector3.zero, parametri = new ParametriAnimazione { durata = 0.3f } }
            };
            ScrollRect lista = Nuovo("Lista", moreGames.transizione.transform, typeof(RectTransform), typeof(ScrollRect)).GetComponent<ScrollRect>();
            // Only vertical scrolling; the content RectTransform serves both as the scroll content
            // and as the container for the cards.
            lista.horizontal = false;
            moreGames.contenutoScrollRect = lista.content = Nuovo("Contenuto", lista.transform, typeof(RectTransform)).GetComponent<RectTransform>();
            moreGames.containerSchede = lista.content;
            moreGames.limiteVideoAlto = Nuovo("LimiteVideoAlto", moreGames.transizione.transform, typeof(RectTransform)).transform;
            // The video limits sit 900 above and 900 below the window's centre in local space.
            moreGames.limiteVideoAlto.localPosition = new Vector3(0f, 900f, 0f);
            moreGames.limiteVideoBasso = Nuovo("LimiteVideoBasso", moreGames.transizione.transform, typeof(RectTransform)).transform;
            moreGames.limiteVideoBasso.localPosition = new Vector3(0f, -900f, 0f);
            ScenaModalita.Pulsante(moreGames.transizione.transform, "Chiudi", moreGames.ChiudiMoreGames);
            // A gap of 40 between cards.
            moreGames.gapTraSchede = 40f;
            moreGames.prefabScheda = PrefabSchedaMoreGames();
            moreGames.listaGiochi = new List<GiocoMoreGames> { GiocoSegnaposto("Gioco uno", "giocouno"), GiocoSegnaposto("Gioco due", "giocodue") };
            // The root is turned on last, after its children, before the prefab is returned for
            // registration.
            AttivaFigli(prefab);
            return prefab;
        }

        /// <summary>The card of a game: its title, video with its preview, and the button that opens the game's link.</summary>
        static GameObject PrefabSchedaMoreGames()
        {
            GameObject prefab = Motore.NuovoPrefab("SchedaMoreGames");
            // Each card is 900 by 500.
            prefab.AddComponent<RectTransform>().sizeDelta = new Vector2(900f, 500f);
            SchedaMoreGames scheda = prefab.AddComponent<SchedaMoreGames>();
            scheda.videoPlayer = prefab.AddComponent<UnityEngine.Video.VideoPlayer>();
            scheda.videoStreaming = prefab.AddComponent<VideoStreaming>();
            // The card's video does not start by itself. VideoStreaming and the card share one
            // VideoPlayer and one RawImage preview.
            scheda.videoStreaming.onStart = false;
            scheda.videoStreaming.videoPlayer = scheda.videoPlayer;
            scheda.rawImage = scheda.videoStreaming.rawImage = Nuovo("Anteprima", prefab.transform, typeof(RectTransform), typeof(RawImage)).GetComponent<RawImage>();
            scheda.scrittaTitolo = Nuovo("Titolo", prefab.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
            // The open button calls the card's own ApriLinkUrl, which is on the card's root
            // object.
            scheda.scriptLinkUrl = prefab.AddComponent<ApriLinkUrl>();
            ScenaModalita.Pulsante(prefab.transform, "Apri", scheda.scriptLinkUrl.ApriLink);
            // Children are turned on first and the root last.
            AttivaFigli(prefab);
            return prefab;
        }

        /// <summary>A placeholder game with its video and store links.</summary>
        static GiocoMoreGames GiocoSegnaposto(string titolo, string id)
        {
            GiocoMoreGames gioco = ScriptableObject.CreateInstance<GiocoMoreGames>();
            gioco.titoloGioco = titolo;
            // The id is reused for the clip path, the store links and the PlayerPrefs key. For
            // example, id giocouno loads MoreGames/giocouno and uses giocouno as the key.
            gioco.videoClip = Resources.Load<UnityEngine.Video.VideoClip>("MoreGames/" + id);
            gioco.linkAndroid = "market://details?id=com.example." + id;
            gioco.linkIOS = "itms-apps://itunes.apple.com/app/" + id;
            gioco.chiavePlayerPrefs = id;
            return gioco;
        }

        /// <summary>
        /// The options menu: the volume, music and resolution sliders, the vibration and battery-save toggles, the login,
        /// sign-out, load-from-cloud and check-my-games buttons, the button to the credits and the four toasts it shows.
        /// </summary>
        static void MenuOpzioni(MenuOptions opzioni)
        {
            // Volume and music sliders run from 0 to 1. The resolution slider runs from 0.5 to 2.
            opzioni.sliderVolume = Cursore(opzioni.transform, "Volume", 0f, 1f, opzioni.SliderVolume);
            opzioni.sliderMusica = Cursore(opzioni.transform, "Musica", 0f, 1f, opzioni.SliderMusica);
            opzioni.sliderRisoluzione = Cursore(opzioni.transform, "Risoluzione", 0.5f, 2f, opzioni.SliderRisoluzione);
            // Each toggle's change calls the matching options handler through a persistent
            // listener.
            opzioni.toggleVibrazione = Interruttore(opzioni.transform, "Vibrazione", opzioni.ToggleVibrazione);
            opzioni.toggleBatterySave = Interruttore(opzioni.transform, "BatterySave", opzioni.ToggleBatterySave);
            // The login, sign-out and load-from-cloud buttons are kept in fields; the
            // check-my-games button is only wired.
            opzioni.bottoneLogin = ScenaModalita.Pulsante(opzioni.transform, "Login", opzioni.BottoneLoginPremuto);
            opzioni.bottoneSignOut = ScenaModalita.Pulsante(opzioni.transform, "SignOut", opzioni.BottoneSignOutPremuto);
            opzioni.bottoneCaricaDalCloud = ScenaModalita.Pulsante(opzioni.transform, "CaricaDalCloud", opzioni.BottoneCaricaDalCloudPremuto);
            ScenaModalita.Pulsante(opzioni.transform, "CheckMyGames", opzioni.BottoneCheckMyGames);
            // A button that changes to the credits menu, whose own back command is pointed back to
            // Options in Costruisci.
            ComandoMenu versoCrediti = Nuovo("Crediti", opzioni.transform, typeof(RectTransform), typeof(ComandoMenu)).GetComponent<ComandoMenu>();
            ScenaModalita.Pulsante(versoCrediti.gameObject, versoCrediti.Esegui);
            versoCrediti.comando = ComandoMenu.TipoComando.Cambia;
            versoCrediti.menuDestinazione = TipoMenu.Credits;
            // Four toast assets loaded from Toast. These are used as they are, without setting
            // their text.
            opzioni.toastLoginFallito = Resources.Load<DatiToast>("Toast/ToastLoginFallito");
            opzioni.toastLoginEffettuato = Resources.Load<DatiToast>("Toast/ToastLoginEffettuato");
            opzioni.toastLogoutEffettuato = Resources.Load<DatiToast>("Toast/ToastLogoutEffettuato");
            opzioni.toastSalvataggioCaricato = Resources.Load<DatiToast>("Toast/ToastSalvataggioCaricato");
        }

        /// <summary>A slider from minimo to massimo whose every change calls cambia.</summary>
        static Slider Cursore(Transform padre, string nome, float minimo, float massimo, UnityAction<float> cambia)
        {
            Slider slider = Nuovo(nome, padre, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
            // Every slider is 600 by 60.
            slider.GetComponent<RectTransform>().sizeDelta = new Vector2(600f, 60f);
            slider.minValue = minimo;
            slider.maxValue = massimo;
            // The persistent listener is stored like an inspector call and receives the slider's
            // new value on each change.
            UnityEditor.Events.UnityEventTools.AddPersistentListener(slider.onValueChanged, cambia);
            return slider;
        }

        /// <summary>A toggle whose every change calls cambia.</summary>
        static Toggle Interruttore(Transform padre, string nome, UnityAction<bool> cambia)
        {
            Toggle toggle = Nuovo(nome, padre, typeof(RectTransform), typeof(Toggle)).GetComponent<Toggle>();
            // The persistent listener receives the toggle's new state on each change.
            UnityEditor.Events.UnityEventTools.AddPersistentListener(toggle.onValueChanged, cambia);
            return toggle;
        }

        /// <summary>
        /// The main menu's card: its first child holds the card and its button, with background, icon, locked group,
        /// badge and title.
        /// </summary>
        static GameObject PrefabScheda()
        {
            GameObject prefab = Motore.NuovoPrefab("SchedaMain");
            // The card's parts sit on the first child, Grafica, rather than on the prefab root.
            GameObject grafica = Nuovo("Grafica", prefab.transform, typeof(SpriteRenderer), typeof(SchedaCaroselloMain), typeof(Bottone));
            SchedaCaroselloMain scheda = grafica.GetComponent<SchedaCaroselloMain>();
            scheda.sfondo = grafica.GetComponent<SpriteRenderer>();
            scheda.icona = Nuovo("Icona", grafica.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            scheda.gruppoBloccato = Nuovo("Bloccato", grafica.transform);
            scheda.badge = Nuovo("Badge", grafica.transform);
            scheda.scritta = Nuovo("Scritta", grafica.transform, typeof(TextMeshPro)).GetComponent<TMP_Text>();
            scheda.bottone = grafica.GetComponent<Bottone>();
            // The card's button is made interactive when the prefab is built.
            scheda.bottone.AttivaInterazione();
            // Everything is turned on, root included, and then the badge is switched off again so
            // cards start without it.
            foreach (Transform t in prefab.GetComponentsInChildren<Transform>(true)) t.gameObject.SetActive(true);
            scheda.badge.SetActive(false);
            return prefab;
        }

        /// <summary>A new object under padre, inactive until the scene is woken.</summary>
    }
}
