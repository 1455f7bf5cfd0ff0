using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using Xunit;

namespace Gioco.Tests
{
    public class IAPManagerTest : TestMotore
    {
        [Fact]
        public void IlPacchettoDaDiamantiSoloConRispostaPagata()
        {
            IAPManager.controllerStore = null;
            IAPManager.controllerProvider = null;
            int diamanti = 0;
            var prodotto = new ProdottoIAP { id = "diamanti_tiny", tipoProdotto = ProductType.Consumable, prezzo = "1", callbackSuccesso = new UnityEvent() };
            prodotto.callbackSuccesso.AddListener(() => diamanti += 100);
            var iap = new GameObject("IAPManager").AddComponent<IAPManager>();
            iap.listaProdotti = new[] { prodotto };
            Motore.EseguiFinche(() => iap.IsInitialized(), 2f);
            Assert.Equal("0,99 €", iap.GetPrice("diamanti_tiny"));

            bool riuscito = false, fallito = false;
            iap.Acquista("diamanti_tiny", () => riuscito = true, () => fallito = true);
            Motore.EseguiFinche(() => riuscito || fallito, 2f);
            Assert.True(fallito);
            Assert.Equal(0, diamanti);

            NegozioDiProva.RispostaPagata = true;
            iap.Acquista("diamanti_tiny", () => riuscito = true, () => fallito = true);
            Motore.EseguiFinche(() => riuscito, 2f);
            Assert.True(riuscito);
            Assert.Equal(100, diamanti);
        }
    }
}
