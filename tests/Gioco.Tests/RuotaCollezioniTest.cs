using System.IO;
using System.Linq;
using Avvio;
using EasyMobile;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>
    /// The shop wheel (MenuShop) and the collections (MenuCollections), opened by their cards in the menu scene the
    /// start reaches, with the Controller's save, which a menu entered again shows as it is then.
    /// </summary>
    public class RuotaCollezioniTest : TestMotore
    {
        internal static Controller Avvia()
        {
            Scena.Prepara();
            Controller controller = Scena.CostruisciPrimaScena();
            Assert.True(Motore.EseguiFinche(() => SceneManager.GetSceneByName(Scena.SelezioneStoria).isLoaded, 5f));
            Motore.Esegui(0.2f);
            return controller;
        }

        /// <summary>Swipes the main menu's carousel to the card of that menu and taps it, then waits for the menu.</summary>
        internal static T Apri<T>(TipoMenu tipo) where T : MenuInterfaccia
        {
            MenuMain main = Object.FindObjectOfType<MenuMain>();
            ScorriETocca(main.carosello, main.datiSchedeCarosello.FindIndex(d => d.destinazione == tipo));
            Motore.Esegui(1f);
            Assert.Equal(tipo, ControllerMenu.Instance.tipoMenuAttivo);
            return (T)ControllerMenu.Instance.PrendiMenu(tipo);
        }

        static void Tocca(Transform menu, string percorso)
        {
            Assert.True(EventSystem.Clicca(menu.Find(percorso).gameObject, new Vector2(540, 900), 0));
        }

        /// <summary>A spin, paid for with the button at that path if any: the tap on the wheel, Aargh, the hand won, the again view and the polaroid.</summary>
        static void Gira(MenuShop negozio, string bottone = null)
        {
            int giri = Controller.Instance.salvataggio.tentativiTotaliAcquistoMani;
            if (bottone != null) Tocca(negozio.transform, bottone);
            Motore.Esegui(1f);
            Tocca(negozio.transform, "TapView/Titolo/Tap");
            Motore.Esegui(1f);
            Tocca(negozio.transform, "TapView/Aargh");
            Assert.True(Motore.EseguiFinche(() => Controller.Instance.salvataggio.tentativiTotaliAcquistoMani > giri && negozio.viewAgain.transform.localScale == Vector3.one && negozio.polaroidCondividiMano.isPronto, 8f));
        }

        [Fact]
        public void LeCollezioniScelgonoIlTipoDiManoEQuipaggianoLaSkin()
        {
            Controller controller = Avvia();
            controller.salvataggio.AggiungiManoAllaCollezione(Skin.Punk, TipoMano.Destra);
            MenuCollections menu = Apri<MenuCollections>(TipoMenu.Collection);
            Motore.Esegui(2f);
            Assert.Equal(18, menu.carosello.listaSchede.Count);
            Assert.Equal("Collezione: Sinistra", menu.scrittaTitolo.text);
            SchedaCaroselloCollection punk = menu.listaSchede.Single(s => s.skin == Skin.Punk);
            Assert.True(punk.bloccoLock.activeSelf);

            Tocca(menu.transform, "SelectLeftRight/SceltaMano");
            Motore.Esegui(1f);
            ElementoManoSelezioneDirezione destra = menu.GetComponentsInChildren<ElementoManoSelezioneDirezione>().Single(e => e.GetComponent<ManoGrafica>().tipo == TipoMano.Destra);
            Assert.True(EventSystem.Clicca(destra.gameObject, Vector2.zero));
            Motore.Esegui(2f);
            Assert.Equal("Collezione: Destra", menu.scrittaTitolo.text);
            Assert.Equal(18, menu.carosello.listaSchede.Count);
            Assert.False(punk.bloccoLock.activeSelf);

            ScorriETocca(menu.carosello, menu.carosello.listaSchede.IndexOf(punk.transform));
            Assert.Equal("PUNK", menu.bloccoDescrizioneMano.scrittaNomeMano.text);
            Assert.Equal(Skin.Punk, controller.salvataggio.manoDestraEquipaggiata);
            Assert.Equal(Skin.Normale, controller.salvataggio.manoSinistraEquipaggiata);
            Assert.Equal(-1, PlayerPrefs.GetInt("ManoSceltaFantasma"));
            Assert.Equal(0, Motore.Errori);
        }

        [Fact]
        public void LaManoSinistraMostraLaSuaSkinESceltaDiNuovoRiapreIlCarosello()
        {
            Avvia();
            MenuCollections menu = Apri<MenuCollections>(TipoMenu.Collection);
            Motore.Esegui(2f);
            // Back at the choice of the hand, the left hand wears its saved skin, Normale (0), as the right one does.
            Tocca(menu.transform, "SelectLeftRight/SceltaMano");
            Motore.Esegui(1f);
            ManoGrafica sinistra = menu.GetComponentsInChildren<ElementoManoSelezioneDirezione>().Select(e => e.GetComponent<ManoGrafica>()).Single(m => m.tipo == TipoMano.Sinistra);
            Assert.NotNull(sinistra.scriptSkin);

            // The same hand type chosen again opens the carousel again.
            Assert.True(EventSystem.Clicca(sinistra.gameObject, Vector2.zero));
            Motore.Esegui(2f);
            Assert.True(menu.viewSelectLeftRight.gameObject.activeSelf);
            Assert.False(menu.viewSelectHand.gameObject.activeSelf);
            Assert.False(sinistra.gameObject.activeSelf);
            Assert.Equal("Collezione: Sinistra", menu.scrittaTitolo.text);
            Assert.Equal(0, Motore.Errori);
        }

        [Fact]
        public void UnMenuRientratoMostraIlSalvataggioDiOra()
        {
            Controller controller = Avvia();
            Random.InitState(2);
            controller.salvataggio.diamanti = 250;
            // A menu entered again is made afresh: once a hand is won, the shop, the black market and the collections
            // left before show what the save holds.
            foreach (TipoMenu tipo in new[] { TipoMenu.Collection, TipoMenu.BlackMarket })
            {
                Apri<MenuInterfaccia>(tipo);
                MenuToastTest.Indietro();
            }
            Gira(Apri<MenuShop>(TipoMenu.Shop), "BuyView/Compra");
            ManoSbloccata vinta = controller.salvataggio.listaManiSbloccate.Single(m => m.sbloccata && m.skin != Skin.Normale);
            MenuToastTest.Indietro();

            MenuShop negozio = Apri<MenuShop>(TipoMenu.Shop);
            Assert.Equal("150", negozio.scrittaDiamantiPosseduti.text);
            Assert.Equal("3/36", negozio.scrittaManiPossedute.text);
            MenuToastTest.Indietro();
            Assert.Equal("150", Apri<MenuBlackMarket>(TipoMenu.BlackMarket).scrittaDiamantiAttuali.text);
            MenuToastTest.Indietro();
            MenuCollections collezioni = Apri<MenuCollections>(TipoMenu.Collection);
            Motore.Esegui(2f);
            SchedaCaroselloCollection scheda = collezioni.listaSchede.Single(s => s.skin == vinta.skin);
            Assert.False(scheda.bloccoLock.activeSelf);
            ScorriETocca(collezioni.carosello, collezioni.carosello.listaSchede.IndexOf(scheda.transform));
            Assert.Equal(vinta.skin, controller.salvataggio.manoSinistraEquipaggiata);
            Assert.Equal(0, Motore.Errori);
        }

        [Fact]
        public void LaRuotaSiGiraConIDiamantiLaManoVintaSiEquipaggiaESenzaDiamantiSiOffreLaPubblicita()
        {
            Controller controller = Avvia();
            Random.InitState(3);
            controller.salvataggio.diamanti = 250;
            MenuShop negozio = Apri<MenuShop>(TipoMenu.Shop);
            Assert.Equal("250", negozio.scrittaDiamantiPosseduti.text);
            Assert.Equal("2/36", negozio.scrittaManiPossedute.text);

            // The wheel's Tap takes no tap before a spin is paid, nor a second time. A spin: the hand won joins the
            // collection, "Nice" shows it, its polaroid is shared and it is equipped.
            GameObject tap = negozio.transform.Find("TapView/Titolo/Tap").gameObject;
            Assert.False(EventSystem.Clicca(tap, new Vector2(540, 900), 0));
            Gira(negozio, "BuyView/Compra");
            Assert.False(EventSystem.Clicca(tap, new Vector2(540, 900), 0));
            Assert.Equal(150, controller.salvataggio.diamanti);
            Assert.Equal(7, negozio.viewTap.transform.Find("Mani").GetComponentsInChildren<ManoGrafica>().Length);
            ManoSbloccata vinta = controller.salvataggio.listaManiSbloccate.Single(m => m.sbloccata && m.skin != Skin.Normale);
            Tocca(negozio.transform, "AgainView/Nice");
            Assert.Equal(Risorse.PrendiDatiSkin(vinta.skin).nomeSkin.GetStringaTradotta().ToUpper(), negozio.bloccoDescrizioneMano.scrittaNomeMano.text);
            Motore.Esegui(0.3f);
            Tocca(negozio.polaroidCondividiMano.transform, "Condividi");
            Assert.True(Motore.EseguiFinche(() => !ShareManager.Instance.isExportingGIF, 5f));
            Assert.EndsWith(".gif", Assert.Single(Sharing.Condivisioni));
            Tocca(negozio.transform, "NewHandView/Equipaggia");
            Tocca(negozio.modaleEquipaggia.transform, "BottoneSi");
            Motore.Esegui(0.5f);
            Assert.False(negozio.modaleEquipaggia.gameObject.activeSelf);
            Assert.Equal(vinta.skin, vinta.tipo == TipoMano.Destra ? controller.salvataggio.manoDestraEquipaggiata : controller.salvataggio.manoSinistraEquipaggiata);

            // Again with diamonds; each spin reaches the lucky-hand board.
            Gira(negozio, "AgainView/Ancora");
            Assert.Equal(50, controller.salvataggio.diamanti);
            Assert.Equal(2, controller.salvataggio.tentativiTotaliAcquistoMani);
            Motore.Esegui(0.1f);
            Assert.Contains("\"leaderboard_mano_migliore\": 2", File.ReadAllText(Path.Combine(GameServices.Cartella, "Profilo.json")));

            // Too few diamonds: the retry modal offers a spin for a rewarded ad, and "no" closes it.
            Tocca(negozio.transform, "AgainView/Ancora");
            Assert.True(negozio.modaleRetry.gameObject.activeSelf);
            Tocca(negozio.modaleRetry.transform, "BottoneSi");
            Motore.Esegui(3f);
            Assert.False(negozio.modaleRetry.gameObject.activeSelf);
            Assert.Single(Advertisement.AnnunciMostrati);
            Gira(negozio);
            Assert.Equal(3, controller.salvataggio.tentativiTotaliAcquistoMani);
            Assert.Equal(3 - (controller.salvataggio.ContaManiPossedute() - 2), controller.salvataggio.tentativiFallitiAcquistoMani);
            Tocca(negozio.transform, "AgainView/Ancora");
            Tocca(negozio.modaleRetry.transform, "BottoneNo");
            Motore.Esegui(0.5f);
            Assert.False(negozio.modaleRetry.gameObject.activeSelf);
            Assert.Equal(50, controller.salvataggio.diamanti);
            Assert.Equal(0, Motore.Errori);
        }
    }
}
