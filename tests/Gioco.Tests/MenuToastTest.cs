/*
 * Starts the game from its first scene and drives the menus with simulated input. AvviaFinoAlMenu
 * prepares Scena, builds the first scene, waits for the Scena.SelezioneStoria scene to load and
 * returns the MenuMain found there. Indietro is one full Escape press, and it is internal so other
 * tests can use it. Taps go through EventSystem.Clicca at screen points.
 * ControllerMenu.Instance.tipoMenuAttivo and the menus' active flags show which menu is on. Toasts
 * come from Controller.Instance.poolToast, and the active one is found by isAttivo.
 */
using System.Linq;
using Avvio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>
    /// Navigation from the start: the menu scene the start loads opens on the main menu, a tap on its card in focus
    /// opens that card's menu through the menus' transitions and the back key returns; the achievements menu leads to
    /// the service's view and to the leaderboards, whose back returns to it; the credits' photo turns; back on the main menu asks with a toast before quitting; a
    /// toast slides in, expires and goes back to the pool.
    /// </summary>
    public class MenuToastTest : TestMotore
    {
        static MenuMain AvviaFinoAlMenu()
        {
            Scena.Prepara();
            Scena.CostruisciPrimaScena();
            // Fails if that scene has not loaded within 5 s; the extra 0.2 s lets the menu settle.
            Assert.True(Motore.EseguiFinche(() => SceneManager.GetSceneByName(Scena.SelezioneStoria).isLoaded, 5f));
            Motore.Esegui(0.2f);
            return Object.FindObjectOfType<MenuMain>();
        }

        internal static void Indietro()
        {
            Input.PremiTasto(KeyCode.Escape);
            // The key stays down for one frame so that a per-frame check sees it pressed, and the
            // 0.2 s after release lets transitions run.
            Motore.Passo();
            Input.RilasciaTasto(KeyCode.Escape);
            Motore.Esegui(0.2f);
        }

        [Fact]
        public void IndietroMentreIlMenuPrincipaleEsceLoRiportaIndietro()
        {
            MenuMain main = AvviaFinoAlMenu();
            // Tapping the card in focus starts the main menu's exit. After 0.05 s the exit is
            // still running when back is pressed.
            Assert.True(EventSystem.Clicca(main.carosello.listaSchede[main.carosello.numeroInFocus].GetComponentInChildren<Bottone>().gameObject, new Vector2(200, 300)));
            Motore.Esegui(0.05f);

            // The main menu's entrance stops its exit still running, so the menu stays on.
            Indietro();
            Motore.Esegui(0.5f);
            // Half a second after back, the main menu is still the active one and still on.
            Assert.Equal(TipoMenu.Main, ControllerMenu.Instance.tipoMenuAttivo);
            Assert.True(main.gameObject.activeSelf);
        }

        [Fact]
        public void LoScorrimentoPortaOgniSchedaInFocusEIlTapApreIlSuoMenu()
        {
            MenuMain main = AvviaFinoAlMenu();
            // Only the cards the main menu sets show a badge: arcade, shop and black market show none.
            Assert.All(new[] { TipoMenu.Arcade, TipoMenu.Shop, TipoMenu.BlackMarket }, t => Assert.False(main.carosello.listaSchede[main.datiSchedeCarosello.FindIndex(d => d.destinazione == t)].GetComponentInChildren<SchedaCaroselloMain>().badge.activeSelf));
            // The cards are visited from last to first, and each is scrolled into focus before it
            // is tapped.
            for (int i = main.datiSchedeCarosello.Count - 1; i >= 0; i--)
            {
                TipoMenu destinazione = main.datiSchedeCarosello[i].destinazione;
                MenuInterfaccia menu = ControllerMenu.Instance.PrendiMenu(destinazione);
                Scorri(main.carosello, i);
                Assert.True(EventSystem.Clicca(main.carosello.listaSchede[i].GetComponentInChildren<Bottone>().gameObject, new Vector2(540, 900), 0));
                // The menus change through their transitions: the main menu shrinks out while the card's menu grows in.
                Motore.Esegui(0.1f);
                Assert.True(main.gameObject.activeSelf);
                // At 0.1 s both menus are part way through their scale, between 0.55 and 0.95, and
                // the main menu is still active.
                Assert.InRange(main.transizione.transform.localScale.x, 0.55f, 0.95f);
                Assert.InRange(menu.transizione.transform.localScale.x, 0.55f, 0.95f);
                Motore.Esegui(0.4f);
                Assert.Equal(destinazione, ControllerMenu.Instance.tipoMenuAttivo);
                // At 0.5 s in all, the card's menu has reached full scale and the main menu is
                // off.
                Assert.Equal(Vector3.one, menu.transizione.transform.localScale);
                Assert.True(menu.gameObject.activeSelf);
                Assert.False(main.gameObject.activeSelf);
                Indietro();
                // Back plays the controller's back sound on one of AudioManager's sources.
                Assert.Contains(AudioManager.Instance.GetComponents<AudioSource>(), s => s.clip != null && s.clip == Controller.Instance.suonoIndietro);
                Assert.Equal(TipoMenu.Main, ControllerMenu.Instance.tipoMenuAttivo);
                Assert.True(main.gameObject.activeSelf);
                Assert.False(menu.gameObject.activeSelf);
                // Going back from a card's menu shows no toast; the exit toast belongs to back on
                // the main menu.
                Assert.DoesNotContain(Controller.Instance.poolToast.GetComponentsInChildren<Toast>(), t => t.isAttivo);
            }
            Assert.Equal(0, Motore.Errori);
        }

        [Fact]
        public void IlBottoneDegliAchievementMostraLaVistaDelServizio()
        {
            MenuMain main = AvviaFinoAlMenu();
            // The achievements card is found by its destination, not by a fixed index.
            ScorriETocca(main.carosello, main.datiSchedeCarosello.FindIndex(d => d.destinazione == TipoMenu.Achievement));
            MenuAchievement menu = (MenuAchievement)ControllerMenu.Instance.PrendiMenu(TipoMenu.Achievement);

            Assert.True(EventSystem.Clicca(menu.bottoneAchievement.gameObject, new Vector2(540, 900)));
            // The game service keeps a list of the views it showed, and the last one must be the
            // achievements view.
            Assert.Equal("Achievements", EasyMobile.GameServices.SchermateMostrate.Last());
            Assert.Equal(0, Motore.Errori);
        }

        [Fact]
        public void DagliAchievementSiApronoLeClassificheConLeCinqueRighe()
        {
            MenuMain main = AvviaFinoAlMenu();
            // Reports a score of 120 first, so the description in row 1 reads 120 where %s stood.
            EasyMobile.GameServices.ReportScore(120, "leaderboard_arcade");
            ScorriETocca(main.carosello, main.datiSchedeCarosello.FindIndex(d => d.destinazione == TipoMenu.Achievement));
            Assert.True(EventSystem.Clicca(ControllerMenu.Instance.PrendiMenu(TipoMenu.Achievement).transform.Find("Leaderboard").gameObject, new Vector2(540, 900)));
            Motore.Esegui(0.5f);

            MenuLeaderboard menu = (MenuLeaderboard)ControllerMenu.Instance.PrendiMenu(TipoMenu.Leaderboard);
            Assert.Equal(TipoMenu.Leaderboard, ControllerMenu.Instance.tipoMenuAttivo);
            RigaLeaderboard[] righe = menu.container.GetComponentsInChildren<RigaLeaderboard>();
            // Five rows; row 1 is compared with datiLeaderboard[1], and tapping its Premi opens
            // leaderboard_arcade.
            Assert.Equal(5, righe.Length);
            Assert.Equal(menu.datiLeaderboard[1].descrizione.GetStringaTradotta().Replace("%s", "120"), righe[1].scrittaDescrizione.text);
            Assert.Equal(menu.datiLeaderboard[1].nome.GetStringaTradotta(), righe[1].scrittaTitolo.text);
            Assert.True(EventSystem.Clicca(righe[1].transform.Find("Premi").gameObject, new Vector2(540, 900)));
            Assert.Equal("Leaderboard:leaderboard_arcade", EasyMobile.GameServices.SchermateMostrate.Last());
            // Back from the leaderboards returns to the achievements menu, not to the main menu.
            Indietro();
            Assert.Equal(TipoMenu.Achievement, ControllerMenu.Instance.tipoMenuAttivo);
            Assert.Equal(0, Motore.Errori);
        }

        [Fact]
        public void IndietroSulMenuPrincipaleChiedeConUnToastPrimaDiUscire()
        {
            MenuMain main = AvviaFinoAlMenu();
            Controller controller = Controller.Instance;

            // The first back shows the exit toast with the main menu's text and does not quit.
            Indietro();
            Toast toast = controller.poolToast.GetComponentsInChildren<Toast>().Single(t => t.isAttivo);
            Assert.Equal(main.toastEsci.scritta.GetStringaTradotta(), toast.scritta.text);
            Assert.False(Motore.Uscito);

            // A second back while that toast is up quits the game.
            Indietro();
            Assert.True(Motore.Uscito);
            Assert.Equal(0, Motore.Errori);
        }

        [Fact]
        public void NeiCreditiLaCorniceGiraECambiaFoto()
        {
            // Opens Options from the main menu; its Crediti button then opens the credits.
            MenuInterfaccia opzioni = ApriDalMenuPrincipale(TipoMenu.Options, out _);
            MenuCredits crediti = (MenuCredits)ControllerMenu.Instance.PrendiMenu(TipoMenu.Credits);
            Assert.True(EventSystem.Clicca(opzioni.transform.Find("Crediti").gameObject, new Vector2(540, 900), 0));

            // After tempoGirata plus 0.3 s the frame is mid-turn, between 30 and 80 degrees on Y,
            // and still shows the first photo.
            Motore.Esegui(crediti.tempoGirata + 0.3f);
            Assert.True(crediti.fotoGarvedex.activeSelf);
            Assert.InRange(crediti.cornice.transform.localEulerAngles.y, 30f, 80f);
            // 0.4 s later the photos have swapped.
            Motore.Esegui(0.4f);
            Assert.False(crediti.fotoGarvedex.activeSelf);
            Assert.True(crediti.fotoObvalix.activeSelf);
            Motore.Esegui(0.5f);
            // DeltaAngle makes 360 read as 0, so the frame ends facing the front whichever way the
            // angle wraps.
            Assert.Equal(0f, Mathf.DeltaAngle(0f, crediti.cornice.transform.localEulerAngles.y), 1);
        }

        [Fact]
        public void IlToastDalBassoEntraScadeETornaNelPool()
        {
            MenuMain main = AvviaFinoAlMenu();
            Controller controller = Controller.Instance;

            // A toast from the bottom that lasts one second.
            controller.Toast(main.toastEsci, 1f, TipoToast.Basso);
            Toast toast = controller.poolToast.GetComponentsInChildren<Toast>().Single(t => t.isAttivo);
            // It starts below its rest position and has slid up to y 0 after 0.5 s.
            Assert.True(toast.myRectTransform.anchoredPosition.y < 0f);
            Motore.Esegui(0.5f);
            Assert.Equal(0f, toast.myRectTransform.anchoredPosition.y, 2);

            // At 1.5 s in all it has expired, is inactive, and is the pool's next available item.
            Motore.Esegui(1f);
            Assert.False(toast.gameObject.activeSelf);
            Assert.Same(toast.gameObject, controller.poolToast.GetItemDisponibile());
        }
    }
}
