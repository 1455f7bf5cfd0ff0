using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

/// <summary>
/// Oggetto che contiene le info su cosa fare in seguito ad un acquisto.
/// </summary>
[Serializable]
public class ProdottoIAP
{

    //VARIABILI SERIALIZZATE---------------------------------------------------------
    public string id; //ID del prodotto da acquistare

    /// <summary>
    /// Consumable products can be bought again, while NonConsumable and Subscription products stay
    /// owned through the store.
    /// </summary>
    public ProductType tipoProdotto; //Tipo del prodotto

    [Tooltip("Questo campo serve da input field e potete inserirci un numero qualunque, perchè "
        + "poi verrà sostituito in runtime dal prezzo restituito da Unity Purchasing.")]
    public string prezzo; //Prezzo del prodotto

    /// <summary>
    /// Listeners are assigned in the inspector, and an event with none runs nothing when invoked.
    /// </summary>
    [Tooltip("Questa callback viene chiamata in caso di successo dell'acquisto; chiamala se "
        + "vuoi mostrare qualche effetto grafico o aprire il popup di acquisto avvenuto.")]
    public UnityEvent callbackSuccesso; //Callback in caso di successo del pagamento

}
