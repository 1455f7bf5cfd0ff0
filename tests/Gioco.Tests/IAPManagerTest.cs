/*
 * Buys black market products through their on-screen buttons against the test store. It checks
 * that nothing reaches the save until the store answers paid, and that diamonds and ad removal do
 * arrive once it has.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>The black market, opened by its card from the start: the IAPManager's products give to the save only when paid.</summary>
    public class IAPManagerTest : TestMotore
    {
        /// <summary>
        /// Taps the Compra button beside a product's quantity text, then gives the purchase half a
        /// second.
        /// </summary>
        static void Compra(TMP_Text rigaQuantita)
        {
            Assert.True(EventSystem.Clicca(rigaQuantita.transform.parent.Find("Compra").gameObject, Vector2.zero));
            Motore.Esegui(0.5f);
        }

        [Fact]
        public void IlMercatoNeroDaDiamantiERimuoveGliAdSoloConRispostaPagata()
        {
            // The static store and provider are cleared, so the IAPManager sets up again for this
            // start.
            IAPManager.controllerStore = null;
            IAPManager.controllerProvider = null;
            Controller controller = RuotaCollezioniTest.Avvia();
            int diamanti = controller.salvataggio.diamanti;
            MenuBlackMarket mercato = RuotaCollezioniTest.Apri<MenuBlackMarket>(TipoMenu.BlackMarket);
            Assert.Equal("100", mercato.scrittaDiamantiTiny.text);
            // The tiny pack shows 100 diamonds at 0,99 €.
            Assert.Equal("0,99 €", mercato.scrittaDiamantiTiny.transform.parent.Find("Prezzo").GetComponent<TMP_Text>().text);

            Compra(mercato.scrittaDiamantiTiny);
            Assert.Equal(diamanti, controller.salvataggio.diamanti);

            NegozioDiProva.RispostaPagata = true;
            Compra(mercato.scrittaDiamantiTiny);
            // Once paid, the tiny pack adds 110 diamonds, both to the save and to the balance
            // shown.
            Assert.Equal(diamanti + 110, controller.salvataggio.diamanti);
            Assert.Equal((diamanti + 110).ToString(), mercato.scrittaDiamantiAttuali.text);
            Compra(mercato.rigaRemoveAd.GetComponentInChildren<TMP_Text>());
            Assert.True(controller.salvataggio.pubblicitaRimosse);
            Assert.True(mercato.rigaAdRimossi.activeSelf);
            Assert.Equal(0, Motore.Errori);
        }
    }
}
