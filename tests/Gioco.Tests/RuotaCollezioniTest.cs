using System.Linq;
using Avvio;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>
    /// The shop wheel (MenuShop) and the collections (MenuCollections), opened by their cards in the menu scene the
    /// start reaches, with the Controller's save.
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

        /// <summary>Turns the main menu's carousel to the card of that menu and taps it.</summary>
        internal static T Apri<T>(TipoMenu tipo) where T : MenuInterfaccia
        {
            MenuMain main = Object.FindObjectOfType<MenuMain>();
            main.carosello.numeroInFocus = main.datiSchedeCarosello.FindIndex(d => d.destinazione == tipo);
            main.carosello.Fwd();
            Motore.Esegui(1f);
            Bottone scheda = main.carosello.listaSchede[main.carosello.numeroInFocus].GetComponentInChildren<Bottone>();
            Assert.True(EventSystem.Clicca(scheda.gameObject, new Vector2(200, 300)));
            Motore.Esegui(0.1f);
            Assert.Equal(tipo, ControllerMenu.Instance.tipoMenuAttivo);
            return (T)ControllerMenu.Instance.PrendiMenu(tipo);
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

            menu.ManoSelezionata(TipoMano.Sinistra);
            Motore.Esegui(1f);
            ElementoManoSelezioneDirezione destra = menu.GetComponentsInChildren<ElementoManoSelezioneDirezione>().Single(e => e.GetComponent<ManoGrafica>().tipo == TipoMano.Destra);
            Assert.True(EventSystem.Clicca(destra.gameObject, Vector2.zero));
            Motore.Esegui(2f);
            Assert.Equal("Collezione: Destra", menu.scrittaTitolo.text);
            Assert.Equal(18, menu.carosello.listaSchede.Count);
            Assert.False(punk.bloccoLock.activeSelf);

            punk.SetFocus(true);
            Assert.Equal("PUNK", menu.bloccoDescrizioneMano.scrittaNomeMano.text);
            punk.Equipaggia();
            Assert.Equal(Skin.Punk, controller.salvataggio.manoDestraEquipaggiata);
            Assert.Equal(Skin.Normale, controller.salvataggio.manoSinistraEquipaggiata);
            Assert.Equal(-1, PlayerPrefs.GetInt("ManoSceltaFantasma"));
            Assert.Equal(0, Motore.Errori);
        }

        [Fact]
        public void LaRuotaSpendeDiamantiGiraRallentaERegalaUnaManoDaEquipaggiare()
        {
            Controller controller = Avvia();
            Random.InitState(3);
            controller.salvataggio.diamanti = 150;
            MenuShop negozio = Apri<MenuShop>(TipoMenu.Shop);
            Motore.Esegui(0.1f);
            Assert.Equal("150", negozio.scrittaDiamantiPosseduti.text);
            Assert.Equal("2/36", negozio.scrittaManiPossedute.text);

            negozio.BottoneCompraPremuto();
            Motore.Esegui(1f);
            Assert.Equal(50, controller.salvataggio.diamanti);
            ManoGrafica[] ruota = negozio.viewTap.transform.Find("Mani").GetComponentsInChildren<ManoGrafica>();
            Assert.Equal(7, ruota.Length);

            negozio.Tap();
            float x = ruota[0].transform.localPosition.x;
            Motore.Passo();
            float primoPasso = Mathf.Abs(ruota[0].transform.localPosition.x - x);
            Motore.Esegui(4f);
            x = ruota[0].transform.localPosition.x;
            Motore.Passo();
            Assert.True(Mathf.Abs(ruota[0].transform.localPosition.x - x) < primoPasso / 20f);

            negozio.BottoneAarghPremuto();
            Assert.True(Motore.EseguiFinche(() => negozio.polaroidCondividiMano.isPronto, 5f));
            Assert.Equal(3, controller.salvataggio.ContaManiPossedute());
            ManoSbloccata vinta = controller.salvataggio.listaManiSbloccate.Single(m => m.sbloccata && m.skin != Skin.Normale);
            Assert.Equal(vinta.skin.ToString(), ShareManager.Instance.scrittaNomeMano.text);

            negozio.BottoneNicePremuto();
            Assert.Equal(Risorse.PrendiDatiSkin(vinta.skin).nomeSkin.GetStringaTradotta().ToUpper(), negozio.bloccoDescrizioneMano.scrittaNomeMano.text);
            negozio.BottoneEquipaggiaPremuto();
            Assert.True(negozio.modaleEquipaggia.gameObject.activeSelf);
            negozio.BottoneEquipaggiaOraPremuto();
            Motore.Esegui(0.5f);
            Assert.False(negozio.modaleEquipaggia.gameObject.activeSelf);
            Assert.Equal(vinta.skin, vinta.tipo == TipoMano.Destra ? controller.salvataggio.manoDestraEquipaggiata : controller.salvataggio.manoSinistraEquipaggiata);
            Assert.Equal(0, Motore.Errori);
        }

        [Fact]
        public void SenzaDiamantiLAdOffreUnGiroEUnAdFallitoNo()
        {
            Controller controller = Avvia();
            controller.salvataggio.diamanti = 20;
            MenuShop negozio = Apri<MenuShop>(TipoMenu.Shop);
            Motore.Esegui(2f);

            negozio.BottoneCompraPremuto();
            Assert.True(negozio.modaleRetry.gameObject.activeSelf);
            Advertisement.EsitoProssimoAnnuncio = ShowResult.Failed;
            negozio.BottoneRetryPremuto();
            Motore.Esegui(3f);
            Assert.Empty(negozio.viewTap.transform.Find("Mani").GetComponentsInChildren<ManoGrafica>());

            negozio.BottoneRetryPremuto();
            Motore.Esegui(4f);
            Assert.Equal(7, negozio.viewTap.transform.Find("Mani").GetComponentsInChildren<ManoGrafica>().Length);
            Assert.Equal(20, controller.salvataggio.diamanti);
            Assert.Equal(2, Advertisement.AnnunciMostrati.Count);
        }
    }
}
