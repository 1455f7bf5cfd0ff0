using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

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
            new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
            GameObject eventSystem = Nuovo("EventSystem", null, typeof(EventSystem));
            GameObject canvas = Nuovo("MenuStorySelection", null, typeof(RectTransform), typeof(Canvas));
            ControllerMenu controllerMenu = Nuovo("ControllerMenu", null, typeof(ControllerMenu)).GetComponent<ControllerMenu>();

            MenuMain menuMain = Menu(TipoMenu.Main, typeof(MenuMain), canvas.transform, controllerMenu).GetComponent<MenuMain>();
            menuMain.carosello = Nuovo("Carosello", menuMain.transform, typeof(GestoreCarosello)).GetComponent<GestoreCarosello>();
            menuMain.carosello.blocco = Nuovo("Blocco", menuMain.carosello.transform).transform;
            menuMain.carosello.curvaInerzia = AnimationCurve.EaseInOut(0, 0, 1, 1);
            AreaTocco(menuMain.carosello);
            menuMain.prefabScheda = PrefabScheda();
            for (int i = 0; i < 8; i++)
            {
                DatiSchedaCaroselloMain dati = Resources.Load<DatiSchedaCaroselloMain>("MenuMain/Scheda_" + i);
                dati.scritta = Resources.Load<StringaTradotta>("Traduzioni/Menu" + dati.destinazione);
                menuMain.datiSchedeCarosello.Add(dati);
            }
            menuMain.toastEsci = Resources.Load<DatiToast>("Toast/ToastEsci");
            menuMain.toastEsci.scritta = Resources.Load<StringaTradotta>("Traduzioni/ToastEsci");
            menuMain.GetComponent<TastoBack>().callback.AddListener(menuMain.PremiTastoBack);

            var spenti = new List<GameObject>();
            foreach (KeyValuePair<TipoMenu, System.Type> menu in menuDellaScena)
            {
                MenuInterfaccia altroMenu = Menu(menu.Key, menu.Value, canvas.transform, controllerMenu);
                ComandoMenu indietro = Nuovo("Indietro", altroMenu.transform, typeof(ComandoMenu)).GetComponent<ComandoMenu>();
                indietro.comando = ComandoMenu.TipoComando.Cambia;
                indietro.menuDestinazione = TipoMenu.Main;
                altroMenu.GetComponent<TastoBack>().callback.AddListener(indietro.Esegui);
                spenti.Add(altroMenu.gameObject);
            }
            ((MenuArcade)controllerMenu.PrendiMenu(TipoMenu.Arcade)).scrittaPunteggio = Testo("Punteggio", controllerMenu.PrendiMenu(TipoMenu.Arcade).transform);
            ScenaModalita.MenuDellaScena(controllerMenu);
            MenuServizi(controllerMenu);
            MenuCredits crediti = (MenuCredits)controllerMenu.PrendiMenu(TipoMenu.Credits);
            crediti.velocitaGirata = 180f;
            crediti.tempoGirata = 3f;
            crediti.cornice = Nuovo("Cornice", crediti.transform, typeof(RectTransform));
            crediti.fotoGarvedex = Nuovo("FotoGarvedex", crediti.cornice.transform, typeof(RectTransform), typeof(UnityEngine.UI.Image));
            crediti.fotoObvalix = Nuovo("FotoObvalix", crediti.cornice.transform, typeof(RectTransform), typeof(UnityEngine.UI.Image));
            spenti.Add(crediti.fotoObvalix);

            ScenaNegozio.MenuDellaScena(controllerMenu, spenti);

            controllerMenu.menuAttivo = menuMain;
            controllerMenu.tipoMenuAttivo = TipoMenu.Main;

            eventSystem.SetActive(true);
            controllerMenu.gameObject.SetActive(true);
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
            GameObject oggetto = Nuovo("Menu" + tipo, canvas, typeof(RectTransform));
            Animata(Transizione("Transizione", oggetto.transform), true);
            MenuInterfaccia menu = (MenuInterfaccia)oggetto.AddComponent(componente);
            menu.tipoMenu = tipo;
            oggetto.AddComponent<TastoBack>().suono = true;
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
            achievement.bottoneAchievement = ScenaModalita.Pulsante(achievement.transform, "BottoneAchievement", () => achievement.bottoneAchievement.Apri()).AddComponent<BottoneAchievement>();
            ComandoMenu versoLeaderboard = null;
            versoLeaderboard = ScenaModalita.Pulsante(achievement.transform, "Leaderboard", () => versoLeaderboard.Esegui()).AddComponent<ComandoMenu>();
            versoLeaderboard.comando = ComandoMenu.TipoComando.Cambia;
            versoLeaderboard.menuDestinazione = TipoMenu.Leaderboard;

            MenuLeaderboard leaderboard = (MenuLeaderboard)controllerMenu.PrendiMenu(TipoMenu.Leaderboard);
            leaderboard.offsetRighe = 300f;
            leaderboard.distanzaRighe = -150f;
            leaderboard.container = Nuovo("Righe", leaderboard.transform, typeof(RectTransform)).transform;
            leaderboard.datiLeaderboard = new DatiLeaderboard[5];
            for (int i = 0; i < 5; i++) leaderboard.datiLeaderboard[i] = Resources.Load<DatiLeaderboard>("Leaderboard/Leaderboard_" + i);
            GameObject riga = Motore.NuovoPrefab("RigaLeaderboard");
            riga.AddComponent<RectTransform>();
            RigaLeaderboard logica = riga.AddComponent<RigaLeaderboard>();
            logica.scrittaTitolo = Testo("Titolo", riga.transform);
            logica.scrittaDescrizione = Testo("Descrizione", riga.transform);
            logica.immagine = Nuovo("Immagine", riga.transform, typeof(RectTransform), typeof(UnityEngine.UI.Image)).GetComponent<UnityEngine.UI.Image>();
            Bottone bottoneRiga = riga.AddComponent<Bottone>();
            bottoneRiga.Attiva(true);
            bottoneRiga.AttivaInterazione();
            UnityEditor.Events.UnityEventTools.AddPersistentListener(bottoneRiga.callback.onTap.evento, logica.Premi);
            AttivaFigli(riga);
            leaderboard.prefabRigaLeaderboard = riga;
        }

        /// <summary>
        /// The main menu's card: its first child holds the card and its button, with background, icon, locked group,
        /// badge and title.
        /// </summary>
        static GameObject PrefabScheda()
        {
            GameObject prefab = Motore.NuovoPrefab("SchedaMain");
            GameObject grafica = Nuovo("Grafica", prefab.transform, typeof(SpriteRenderer), typeof(SchedaCaroselloMain), typeof(Bottone));
            SchedaCaroselloMain scheda = grafica.GetComponent<SchedaCaroselloMain>();
            scheda.sfondo = grafica.GetComponent<SpriteRenderer>();
            scheda.icona = Nuovo("Icona", grafica.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            scheda.gruppoBloccato = Nuovo("Bloccato", grafica.transform);
            scheda.badge = Nuovo("Badge", grafica.transform);
            scheda.scritta = Nuovo("Scritta", grafica.transform, typeof(TextMeshPro)).GetComponent<TMP_Text>();
            scheda.bottone = grafica.GetComponent<Bottone>();
            scheda.bottone.AttivaInterazione();
            foreach (Transform t in prefab.GetComponentsInChildren<Transform>(true)) t.gameObject.SetActive(true);
            return prefab;
        }

        /// <summary>A new object under padre, inactive until the scene is woken.</summary>
    }
}
