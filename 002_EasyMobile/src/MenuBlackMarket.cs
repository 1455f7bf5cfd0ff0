using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;

public partial class MenuBlackMarket : MenuInterfaccia
{

    public TMP_Text scrittaDiamantiTiny;
    public TMP_Text scrittaDiamantiMedium;
    public TMP_Text scrittaDiamantiLarge;
    public TMP_Text scrittaDiamantiHuge;

    public TMP_Text scrittaDiamantiAttuali;

    public GameObject iconaDiamantiPosseduti;
    public GameObject rigaRemoveAd;
    public GameObject rigaAdRimossi;

    public override void Start()
    {
	base.Start();
    }

    public void CompraDiamantiTiny()
    {
	EasyMobile.InAppPurchasing.PurchaseConsumable(Controller.IAPStringDiamanti_1());
    }

    public void CompraDiamantiMedium()
    {
	EasyMobile.InAppPurchasing.PurchaseConsumable(Controller.IAPStringDiamanti_2());
    }

    public void CompraDiamantiLarge()
    {
	EasyMobile.InAppPurchasing.PurchaseConsumable(Controller.IAPStringDiamanti_3());
    }

    public void CompraDiamantiHuge()
    {
	EasyMobile.InAppPurchasing.PurchaseConsumable(Controller.IAPStringDiamanti_4());
    }

    public void CompraRemoveAds()
    {
	Controller.instance.GetComponent<IAPManager>().buyProductID(Controller.IAPStringRemoveAds());
	SetScritte();
    }

    //UnityIAP
    private void CallbackRemoveAds() {
	Controller.instance.GetComponent<IAPManager>().buyProductID(Controller.IAPStringRemoveAds());
    }

    /// <summary>
    /// Diamond purchases are finished by polling, so the counters refresh only after the purchase
    /// flag is set and the menu is active.
    /// </summary>
    private void CallbackDiamanti()
    {
	StartCoroutine(CallbackIAPCoroutine());
    }

    private IEnumerator CallbackIAPCoroutine()
    {
	// Waits for Controller.purchaseEffectuated to be raised elsewhere; if it is never set, this
	// coroutine runs for as long as the object lives.
	while(!Controller.purchaseEffectuated)
	{
	    yield return null;
	}

	while(Controller.instance.gameState != Controller.GameState.Menu)
	    yield return null;

	Controller.instance.un.UpdateDiamanti();
	SetScritte();
	// The flag is cleared only after the UI refresh, so the next purchase waits for its own
	// confirmation.
	Controller.purchaseEffectuated = false;
    }

    private void AdRimossi()
    {
	Controller.instance.un.RemoveAds();
    }

    public void RestorePurchases()
    {
	Controller.instance.GetComponent<IAPManager>().RestorePurchaseOnIos();
    }
}
