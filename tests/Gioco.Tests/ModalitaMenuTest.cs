/*
 * Tests the story, arcade and race menus by building a Controller and its menus by hand instead of
 * loading a scene. NuovoController makes a controller whose save holds one empty progress entry
 * per generated level. NuovoMenuStory adds a carousel and a card prefab for the story menu to
 * clone. Each test activates a menu and runs the engine, then reads the texts and cards the menu
 * produced or the mode the controller switched to. The race test calls NuovoTempoRace directly to
 * check how a record is kept per slot.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>Story select, arcade and race menus: the save they show and the mode they start.</summary>
    public class ModalitaMenuTest : TestMotore
    {
        /// <summary>The controller with its save and menu manager, as the first scene holds them (its Start is left out).</summary>
        private static Controller NuovoController(int livelli = 0)
        {
            GameObject oggetto = new GameObject("Controller");
            Controller controller = oggetto.AddComponent<Controller>();
            // The controller is disabled so its Start is skipped. Only the save, managers and
            // levels set here are used.
            controller.enabled = false;
            controller.nomeSalvataggio = "salvataggio";
            controller.salvataggio = new Controller.SalvataggioClimbTheLadder();
            controller.achievementManager = oggetto.AddComponent<AchievementManager>();
            controller.dailyRewardManager = oggetto.AddComponent<DailyRewardManager>();
            controller.controllerMenu = oggetto.AddComponent<ControllerMenu>();
            controller.gestoreMateriali = oggetto.AddComponent<GestoreMateriali>();
            controller.gestoreMateriali.materialeCieloMenu = Resources.Load<Material>("CieloMenu");
            // Both arrays get the same length, one progress entry per level. With the default of
            // zero, both are empty.
            controller.listaLivelli = new Livello[livelli];
            controller.salvataggio.listaProgressoLivelli = new ProgressoLivello[livelli];
            for (int i = 0; i < livelli; i++)
            {
                controller.listaLivelli[i] = ScriptableObject.CreateInstance<Livello>();
                controller.listaLivelli[i].name = "Livello_1_" + (i + 1);
                // Each level's Ambientazione equals its index. For example, the third level (i =
                // 2) has setting 2, and that is the card focused in the sky colour test.
                controller.listaLivelli[i].ambientazione = (Ambientazione)i;
                controller.salvataggio.listaProgressoLivelli[i] = new ProgressoLivello();
            }
            return controller;
        }

        /// <summary>A menu of type T with the child its transition is looked up on.</summary>
        private static T NuovoMenu<T>(TipoMenu tipo) where T : MenuInterfaccia
        {
            GameObject oggetto = new GameObject(typeof(T).Name);
            // The menu object starts inactive, and the tests activate it only once all fields are
            // set.
            oggetto.SetActive(false);
            // The Transizione child is added before the menu component, so the child already
            // exists when the component is attached.
            new GameObject("Transizione").transform.SetParent(oggetto.transform);
            T menu = oggetto.AddComponent<T>();
            menu.tipoMenu = tipo;
            return menu;
        }

        private static TMP_Text NuovaScritta(string nome)
        {
            return new GameObject(nome).AddComponent<TextMeshProUGUI>();
        }

        [Fact]
        public void IlMenuArcadeMostraIlRecordDelSalvataggioEFaPartireLArcade()
        {
            Controller controller = NuovoController();
            // The record is set before activation. The menu must then show it as the text 42.
            controller.salvataggio.recordArcade = 42;
            MenuArcade menu = NuovoMenu<MenuArcade>(TipoMenu.Arcade);
            menu.scrittaPunteggio = NuovaScritta("Punteggio");
            menu.gameObject.SetActive(true);
            Motore.Passo();
            Assert.Equal("42", menu.scrittaPunteggio.text);

            menu.PremiPulsantePlay();
            Assert.Equal(Modalita.Arcade, controller.modalita);
        }

        /// <summary>The story menu with its carousel and a card prefab holding a SchedaCaroselloStory in its first child.</summary>
        private static MenuStory NuovoMenuStory()
        {
            MenuStory menu = NuovoMenu<MenuStory>(TipoMenu.Story);
            GestoreCarosello carosello = new GameObject("Carosello").AddComponent<GestoreCarosello>();
            carosello.blocco = new GameObject("Blocco").transform;
            carosello.blocco.SetParent(carosello.transform);
            carosello.durataInerzia = 0f;
            menu.carosello = carosello;

            GameObject prefab = new GameObject("Scheda");
            // The prefab is inactive, and the card component sits on its first child, Grafica. The
            // tests therefore search the carousel block with inactive objects included.
            prefab.SetActive(false);
            GameObject grafica = new GameObject("Grafica");
            grafica.transform.SetParent(prefab.transform);
            SchedaCaroselloStory scheda = grafica.AddComponent<SchedaCaroselloStory>();
            scheda.scritta = NuovaScritta("Scritta");
            scheda.scritta.transform.SetParent(grafica.transform);
            scheda.bottone = grafica.AddComponent<Bottone>();
            scheda.sfondo = grafica.AddComponent<SpriteRenderer>();
            scheda.stelline = new GameObject[0];
            scheda.lucchetto = new GameObject("Lucchetto");
            scheda.lucchetto.transform.SetParent(grafica.transform);
            scheda.iconaPlay = new GameObject("Play");
            scheda.iconaPlay.transform.SetParent(grafica.transform);
            menu.prefabScheda = prefab;
            return menu;
        }

        [Fact]
        public void IlMenuStoryFaUnaSchedaPerLivelloBloccataOltreIlLivelloDaGiocare()
        {
            Controller controller = NuovoController(3);
            // Only the first level is done, so the second is the one to play. Card 1 has no lock,
            // card 2 is locked, and the carousel focuses index 1. The first card's text must be
            // "1. " followed by one character per star, two here.
            controller.salvataggio.listaProgressoLivelli[0].isDone = true;
            controller.salvataggio.listaProgressoLivelli[0].stelline = 2;
            MenuStory menu = NuovoMenuStory();
            menu.gameObject.SetActive(true);
            Motore.Esegui(0.5f);

            SchedaCaroselloStory[] schede = menu.carosello.blocco.GetComponentsInChildren<SchedaCaroselloStory>(true);
            Assert.Equal(3, schede.Length);
            Assert.Equal("1. \u2605\u2605", schede[0].scritta.text);
            Assert.False(schede[1].lucchetto.activeSelf);
            Assert.True(schede[2].lucchetto.activeSelf);
            // The carousel centres the level to play; a card taking focus gives the menu sky its setting's colour.
            Assert.Equal(1, menu.carosello.numeroInFocus);
            // Focusing card 2 changes the sky colour gradually. After 0.25 s it must not yet equal
            // the target, and after a further second it must.
            menu.SchedaCaroselloInFocus(2);
            Motore.Esegui(0.25f);
            Assert.NotEqual(new Color(0x29 / 255f, 0x21 / 255f, 0x13 / 255f), controller.gestoreMateriali.materialeCieloMenu.GetColor("_ColoreCielo"));
            Motore.Esegui(1f);
            Assert.Equal(new Color(0x29 / 255f, 0x21 / 255f, 0x13 / 255f), controller.gestoreMateriali.materialeCieloMenu.GetColor("_ColoreCielo"));
        }

        [Fact]
        public void UnaSecondaPassataNonDuplicaLeSchede()
        {
            NuovoController(2);
            MenuStory menu = NuovoMenuStory();
            menu.gameObject.SetActive(true);
            Motore.Esegui(0.5f);
            // Starting the coroutine by name with 2 builds the cards a second time. The count must
            // still be 2, so the earlier cards are not duplicated.
            menu.StartCoroutine("InizializzaCaroselloCoroutine", 2);
            Motore.Esegui(0.5f);

            Assert.Equal(2, menu.carosello.blocco.GetComponentsInChildren<SchedaCaroselloStory>(true).Length);
        }

        [Fact]
        public void IlTapSullaSchedaInFocusCaricaIlSuoLivello()
        {
            Controller controller = NuovoController(2);
            MenuStory menu = NuovoMenuStory();
            menu.gameObject.SetActive(true);
            Motore.Esegui(0.5f);
            SchedaCaroselloStory scheda = menu.carosello.blocco.GetComponentsInChildren<SchedaCaroselloStory>(true)[0];
            // The card's button is activated in the same way as the dialog's yes button before it
            // is clicked.
            scheda.bottone.Attiva();
            scheda.bottone.AttivaInterazione();

            // Card 0 belongs to the first level. The click goes to the object that holds both the
            // card and its Bottone.
            EventSystem.Clicca(scheda.gameObject, Vector2.zero);
            Motore.Passo();

            Assert.Equal(Modalita.Story, controller.modalita);
        }

        [Fact]
        public void IlTempoRaceDiventaRecordSoloSePiuVeloceEResta()
        {
            Controller controller = NuovoController();

            // The second argument picks the slot, and 3 ends up in recordRace[2]. 600 sets the
            // first record. 700 is slower, so it is not a record and recordAttuale stays 600. 500
            // is faster and replaces 600 in the save.
            Assert.True(controller.NuovoTempoRace(600, 3).isRecord);
            RisultatiRace peggiore = controller.NuovoTempoRace(700, 3);
            Assert.False(peggiore.isRecord);
            Assert.Equal(600, peggiore.recordAttuale);
            RisultatiRace migliore = controller.NuovoTempoRace(500, 3);
            Assert.True(migliore.isRecord);
            Assert.Equal(500, controller.salvataggio.recordRace[2]);
        }
    }
}
