// Stand-in for Unity IAP (UnityEngine.Purchasing, .Extension, .Security): a billing service that lists the
// configured products with a price each (set by the test side, else "0,99 €") and answers EVERY purchase
// unpaid (OnPurchaseFailed, PaymentDeclined) a frame later. Only a test's own NegozioDiProva.RispostaPagata =
// true makes purchases paid (ProcessPurchase). Restore gives back only what a test marked as owned.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }

    public interface IStoreExtension { }

    /// <summary>The native side of a store: what the purchasing system asks of it.</summary>
    public interface INativeStore
    {
        void RetrieveProducts(string json);
        void Purchase(string productJSON, string developerPayload);
        void FinishTransaction(string productJSON, string transactionID);
    }
}

namespace UnityEngine.Purchasing.Security
{
    /// <summary>A validated store receipt (the game only imports the namespace).</summary>
    public interface IPurchaseReceipt { }
}

namespace UnityEngine.Purchasing
{
    /// <summary>How a native store answers the purchasing system.</summary>
    public delegate void UnityPurchasingCallback(string subject, string payload, string receipt, string transactionId);

    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule istanza = new StandardPurchasingModule();
        StandardPurchasingModule() { }
        public static StandardPurchasingModule Instance() { return istanza; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> prodotti = new List<ProductDefinition>();

        ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            prodotti.RemoveAll(p => p.id == id);
            prodotti.Add(new ProductDefinition(id, id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(decimal prezzo, string valuta) { localizedPrice = prezzo; localizedPriceString = NegozioDiProva.Formatta(prezzo, valuta); }
        public string localizedPriceString { get; }
        public decimal localizedPrice { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definizione, ProductMetadata metadati) { definition = definizione; metadata = metadati; }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase { get { return true; } }
    }

    public class ProductCollection
    {
        internal readonly List<Product> tutti = new List<Product>();
        public Product WithID(string id) { return tutti.FirstOrDefault(p => p.definition.id == id || p.definition.storeSpecificId == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product prodotto) { purchasedProduct = prodotto; }
        public Product purchasedProduct { get; }
    }

    public static class UnityPurchasing
    {
        /// <summary>Lists the builder's products with their prices and, a frame later, hands the store to the listener (or fails with NoProductsAvailable for none).</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var negozio = new NegozioDiProva.Negozio(listener);
            foreach (ProductDefinition d in builder.prodotti)
            {
                (decimal prezzo, string valuta) = NegozioDiProva.prezzi.TryGetValue(d.id, out var p) ? p : (0.99m, "EUR");
                negozio.products.tutti.Add(new Product(d, new ProductMetadata(prezzo, valuta)));
            }
            Debug.Log("Purchasing stand-in: store initialising with " + builder.prodotti.Count + " products");
            Differiti.TraFrame(2, () =>
            {
                if (negozio.products.tutti.Count == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                else listener.OnInitialized(negozio, negozio);
            });
        }
    }

    /// <summary>
    /// Test side of the billing stand-in: prices, the paid switch, owned products, and the purchases asked for.
    /// Everything here goes back to its start (unpaid, no prices, nothing owned) when Motore.Azzera runs.
    /// </summary>
    public static class NegozioDiProva
    {
        internal static readonly Dictionary<string, (decimal, string)> prezzi = new Dictionary<string, (decimal, string)>();
        static readonly HashSet<string> posseduti = new HashSet<string>();
        static readonly List<string> acquisti = new List<string>();
        static int transazioni;

        static NegozioDiProva()
        {
            Motore.RegistraAzzeramento(() => { RispostaPagata = false; prezzi.Clear(); posseduti.Clear(); acquisti.Clear(); transazioni = 0; });
        }

        /// <summary>
        /// Whether the billing service answers purchases paid. False: every purchase fails with PaymentDeclined.
        /// Only a test's own call may set it; no start, setting, file or environment variable does.
        /// </summary>
        public static bool RispostaPagata { get; set; }

        /// <summary>Test side: the price a product lists at the next initialisation (valuta: an ISO code; EUR shows "0,99 €", USD "$0.99").</summary>
        public static void ImpostaPrezzo(string idProdotto, decimal prezzo, string valuta = "EUR") { prezzi[idProdotto] = (prezzo, valuta); }

        /// <summary>Test side: marks a product as owned by the store account, so that a restore gives it back.</summary>
        public static void ImpostaPosseduto(string idProdotto) { posseduti.Add(idProdotto); }

        /// <summary>The ids of the purchases asked for, in order, whatever their answer.</summary>
        public static IReadOnlyList<string> Acquisti { get { return acquisti; } }

        internal static string Formatta(decimal prezzo, string valuta)
        {
            switch (valuta)
            {
                case "EUR": return prezzo.ToString("0.00", CultureInfo.GetCultureInfo("it-IT")) + " €";
                case "USD": return "$" + prezzo.ToString("0.00", CultureInfo.InvariantCulture);
                default: return prezzo.ToString("0.00", CultureInfo.InvariantCulture) + " " + valuta;
            }
        }

        /// <summary>
        /// A purchase answered paid or unpaid a frame later. Paid, the product's id is recorded and, for a
        /// product that is not consumable, kept as owned for later restores.
        /// </summary>
        internal static void Acquista(Negozio negozio, Product prodotto)
        {
            string id = prodotto?.definition.id;
            acquisti.Add(id);
            if (prodotto == null || negozio.products.WithID(id) != prodotto)
            {
                Differiti.TraFrame(2, () => negozio.ascoltatore.OnPurchaseFailed(prodotto, PurchaseFailureReason.ProductUnavailable));
                return;
            }
            if (negozio.inCorso)
            {
                Differiti.TraFrame(2, () => negozio.ascoltatore.OnPurchaseFailed(prodotto, PurchaseFailureReason.ExistingPurchasePending));
                return;
            }
            negozio.inCorso = true;
            Differiti.TraFrame(2, () =>
            {
                negozio.inCorso = false;
                if (!RispostaPagata)
                {
                    Debug.Log("Purchasing stand-in: purchase of " + id + " answered unpaid");
                    negozio.ascoltatore.OnPurchaseFailed(prodotto, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                transazioni++;
                if (prodotto.definition.type != ProductType.Consumable) posseduti.Add(id);
                Debug.Log("Purchasing stand-in: purchase of " + id + " answered paid (transaction " + transazioni + ")");
                negozio.ascoltatore.ProcessPurchase(new PurchaseEventArgs(prodotto));
            });
        }

        /// <summary>A purchase asked for outside a store listener (EasyMobile's InAppPurchasing): same answer, same record.</summary>
        internal static void AcquistaDiretto(string id, Action pagato, Action<string> rifiutato)
        {
            acquisti.Add(id);
            Differiti.TraFrame(2, () =>
            {
                if (!RispostaPagata)
                {
                    Debug.Log("Purchasing stand-in: purchase of " + id + " answered unpaid");
                    rifiutato(PurchaseFailureReason.PaymentDeclined.ToString());
                    return;
                }
                transazioni++;
                Debug.Log("Purchasing stand-in: purchase of " + id + " answered paid (transaction " + transazioni + ")");
                pagato();
            });
        }

        internal static void Ripristina(Negozio negozio, Action<bool> callback)
        {
            Differiti.TraFrame(2, () =>
            {
                foreach (Product p in negozio.products.tutti.Where(p => posseduti.Contains(p.definition.id)).ToList())
                    Differiti.Esegui(() => negozio.ascoltatore.ProcessPurchase(new PurchaseEventArgs(p)));
                callback?.Invoke(true);
            });
        }

        internal sealed class Negozio : IStoreController, IExtensionProvider, IAppleExtensions
        {
            internal readonly IStoreListener ascoltatore;
            internal bool inCorso;

            internal Negozio(IStoreListener ascoltatore) { this.ascoltatore = ascoltatore; }

            public ProductCollection products { get; } = new ProductCollection();
            public void InitiatePurchase(Product product) { Acquista(this, product); }
            public T GetExtension<T>() where T : IStoreExtension { return this is T estensione ? estensione : default(T); }
            public void RestoreTransactions(Action<bool> callback) { Ripristina(this, callback); }
        }
    }
}
