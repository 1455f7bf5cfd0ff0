/*
 * Wraps Unity IAP. It registers the products in listaProdotti, keeps the controller and extension
 * provider returned on initialization, and sends each purchase to that product's success callback.
 * Initialization starts from Start after delayInizializzazione or through Init. IsInitialized
 * stays false until OnInitialized has stored both static references, so Acquista, RestorePurchases
 * and the local prices only work after that callback. Acquista keeps the caller's extra callbacks
 * in fields, and ProcessPurchase and OnPurchaseFailed invoke them when the store reports back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using Extensions.Easings;

public class IAPManager : Singleton<IAPManager>, IStoreListener
{
    //Referenza allo store
    public static IStoreController controllerStore;
    //Estensione dello store, utility per ottenere piu info sugli acquisti
    public static IExtensionProvider controllerProvider;

    [Header("Attesa prima di inizializzare lo store")]
    public float delayInizializzazione;

    [Header("Aggiungi i prodotti IAP. Per posticipare il popolamento in lista assicurati che lo store sia inizializzato prima di aggiungere il prodotto alla lista")]
    [Reordable]
    public ProdottoIAP[] listaProdotti;

    #region EditorUIButtons
    #region AggiungiProdottoAllaLista
    [ButtonInspector(nameof(AggiungiProdottoAllaLista), "Aggiungi prodotto a lista", EnableIfAttribute.TipoControlloEnableIf.Playing)]
    [SerializeField]
    private bool inspector_bottone_39;
    #endregion
    #endregion

    /// <summary>
    /// These hold the callbacks of the most recent Acquista call. A new purchase replaces them, and
    /// they are not cleared after use.
    /// </summary>
    private System.Action callbackSuccessoAddizionale;
    private System.Action callbackFallimento;

    private void AggiungiProdottoAllaLista()
    {
        ProdottoIAP prodottoNuovo = new ProdottoIAP();

        List<ProdottoIAP> nuovaLista = new List<ProdottoIAP>(listaProdotti);
        nuovaLista.Add(prodottoNuovo);
        listaProdotti = nuovaLista.ToArray();
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(delayInizializzazione);
        InizializzaIAP();
    }

    /// <summary>
    /// Called by Controller.InizializzaManager.
    /// </summary>
    public void Init()
    {
        InizializzaIAP();
    }

    //Funzione per iniziare il sistema di IAP
    public void InizializzaIAP()
    {
        //Controlla se già inizializzato
        if (IsInitialized())
        {
            return;
        }
        else
        {
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            for (int i = 0; i < listaProdotti.Length; i++)
            {
                // Every product id has to be registered here before initialization, and products
                // added to the list afterwards are unknown to the store.
                builder.AddProduct(listaProdotti[i].id, listaProdotti[i].tipoProdotto);
            }

            // Initialization is asynchronous, and the result arrives later through OnInitialized
            // or OnInitializeFailed on this object.
            UnityPurchasing.Initialize(this, builder);
        }
    }

    //Se è inizializzato non controlla più
    public bool IsInitialized()
    {
        // Both references are static, so this state is shared by every instance, and the check
        // becomes true only once OnInitialized has run.
        return controllerStore != null && controllerProvider != null;
    }

    //Funzione per acquistare un prodotto
    public void Acquista(string idProdotto, System.Action callbackSuccessoAddizionale =  null, System.Action callbackFallimento = null)
    {
        //Controlla se abbiamo inizialiizzato il sistema
        if (IsInitialized())
        {
            //Controlla se il prodotto è valido
            Product prodotto = controllerStore.products.WithID(idProdotto);

            // A product that is unknown to the store or not available is only logged, and the
            // stored callbacks stay as they were.
            if (prodotto != null && prodotto.availableToPurchase)
            {
                this.callbackSuccessoAddizionale = callbackSuccessoAddizionale;
                this.callbackFallimento = callbackFallimento;

                //Acquista il prodotto
                controllerStore.InitiatePurchase(prodotto);
            }
            else
            {
                Debug.Log("IAPManager: Prodotto non trovato");
            }
        } 
        else
        {
            Debug.Log("IAPManager: Non inizializzato");
        }
    }

    //Riacquista tutti i prodotti non consumabili, se eseguito su un altro dispositivo
    public void RestorePurchases()
    {
        //Controlla se abbiamo inizialiizzato il sistema
        if (IsInitialized())
        {
            //Ci assicuriamo di essere su Apple
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                //Ottieni l'istanza specifica ad Apple
                var apple = controllerProvider.GetExtension<IAppleExtensions>();
                //Riacquista
                apple.RestoreTransactions(
                    (result) =>
                    {
                        //Debug
                        Debug.Log("Restored purchases");
                    });
            }
        }
        else  //Altrimenti
        {
            Debug.Log("Store non inizializzato");
        }
    }

    /// <summary>
    /// Il prezzo locale scritto nel prodotto da OnInitialized.
    /// </summary>
    public string GetPrice(string idProdotto)
    {
        ProdottoIAP prodottoIAP = PrendiProdotto(idProdotto);

        return prodottoIAP.prezzo;
    }

    public ProdottoIAP PrendiProdotto(string idProdotto)
    {
        // Array.Find returns null when no product has the id, and string == compares ordinally and
        // is case-sensitive.
        ProdottoIAP prodottoIAP = System.Array.Find(listaProdotti, p => p.id == idProdotto);
        return prodottoIAP;
    }

    //Quando il sistema di IAP si inizializza
    public void OnInitialized(IStoreController _controllerStore, IExtensionProvider _controllerEstensioni)
    {
        //Salviamo le istanze
        controllerStore = _controllerStore;
        controllerProvider = _controllerEstensioni;

        for (int i = 0; i < listaProdotti.Length; i++)
        {
            ProdottoIAP prodotto = listaProdotti[i];
            // The store product is looked up with the same id that was registered in
            // InizializzaIAP.
            Product prodottoController = controllerStore.products.WithID(prodotto.id);

            //Il prezzo in inspector viene sostituito da quello locale dello store
            listaProdotti[i].prezzo = prodottoController.metadata.localizedPriceString;
        }

        // On iOS and macOS players, restoring right after initialization lets earlier purchases
        // reach ProcessPurchase again. On other platforms this call does nothing once the store is
        // initialized.
        RestorePurchases();
    }

    //Errore inizializzazione
    public void OnInitializeFailed(InitializationFailureReason errore)
    {
        //Debug
        Debug.Log("OnInitializeFailed! Error: " + errore);
    }

    //Lo store informa quando viene completato l'acquisto perossibilita accrediti
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs acquisto)
    {
        Analytics analytics;

        analytics = new Analytics("acquistoIAP");

        //Cerchiamo il pacchetto e ne acquistiamo il quantitativo
        for (int i = 0; i < listaProdotti.Length; i++)
        {
            // The ordinal comparison below means an id must match exactly, including case.
            ProdottoIAP prodotto = listaProdotti[i];

            //Scorri la lista e cerca il pacchetto
            if (string.Equals(acquisto.purchasedProduct.definition.id, prodotto.id, System.StringComparison.Ordinal))
            {
                // The product's own callback credits the purchase, and the extra callback from
                // Acquista runs only after the loop.
                prodotto.callbackSuccesso.Invoke();

                analytics.PostaEventoTestoBase(prodotto.id);

                analytics.PostaEventoValore(CrittografiaValoreType.Fattori, acquisto.purchasedProduct.metadata.localizedPrice);
                analytics.PostaEventoValore(CrittografiaValoreType.Operazione, 2.54f);
            }
        }

        // After the loop the analytics session is closed, and the extra callback left by the last
        // Acquista runs for every processed purchase, restored ones included.
        analytics.TerminaManualmente(true);

        //Torniamo l'evento che l'acquisto è avvenuto e vogliamo rimuoverlo dal sistema
        callbackSuccessoAddizionale?.Invoke();
        // Complete tells the store that the transaction is finished, so it is not delivered to
        // ProcessPurchase again.
        return PurchaseProcessingResult.Complete;
    }

    //Errore per acquisto
    public void OnPurchaseFailed(Product prodotto, PurchaseFailureReason errore)
    {
        //Debug
        Debug.Log(prodotto.definition.storeSpecificId + " Fallimento: " + errore);

        // Only the failure callback from the last Acquista runs here, and the product's own
        // callbacks are left alone.
        callbackFallimento?.Invoke();
    }
}
