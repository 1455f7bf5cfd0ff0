/*
 * Shows the diamond packs for sale, the diamonds held and whether ads are removed, and starts
 * in-app purchases. Each buy button asks Controller's iAPManager to buy a product id taken from
 * Controller and passes a callback. The callbacks rewrite every label from the save through
 * SetScritte, so the screen follows the save after a purchase.
 */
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
	SetScritte();
    }

    /// <summary>
    /// Writes the diamonds of each pack and of the save, and shows the remove-ads row until ads are removed.
    /// </summary>
    public void SetScritte()
    {
	Controller controller = Controller.Instance;
	// Pack sizes come from Controller rather than from the scene, so the labels follow whatever
	// amount Controller gives each pack type.
	scrittaDiamantiTiny.text = controller.PrendiQuantitaDiamondPack(TipoDiamondPack.Tiny).ToString();
	scrittaDiamantiMedium.text = controller.PrendiQuantitaDiamondPack(TipoDiamondPack.Medium).ToString();
	scrittaDiamantiLarge.text = controller.PrendiQuantitaDiamondPack(TipoDiamondPack.Large).ToString();
	scrittaDiamantiHuge.text = controller.PrendiQuantitaDiamondPack(TipoDiamondPack.Huge).ToString();
	scrittaDiamantiAttuali.text = controller.salvataggio.diamanti.ToString();
	// Both rows read the same flag, so exactly one of them is visible at a time.
	rigaRemoveAd.SetActive(!controller.salvataggio.pubblicitaRimosse);
	rigaAdRimossi.SetActive(controller.salvataggio.pubblicitaRimosse);
    }

    public void CompraDiamantiTiny()
    {
	Controller.Instance.iAPManager.Acquista(Controller.IAPStringDiamanti_1(), CallbackDiamanti);
    }

    public void CompraDiamantiMedium()
    {
	Controller.Instance.iAPManager.Acquista(Controller.IAPStringDiamanti_2(), CallbackDiamanti);
    }

    public void CompraDiamantiLarge()
    {
	Controller.Instance.iAPManager.Acquista(Controller.IAPStringDiamanti_3(), CallbackDiamanti);
    }

    public void CompraDiamantiHuge()
    {
	Controller.Instance.iAPManager.Acquista(Controller.IAPStringDiamanti_4(), CallbackDiamanti);
    }

    public void CompraRemoveAds()
    {
	Controller.Instance.iAPManager.Acquista(Controller.IAPStringRemoveAds(), AdRimossi);
	// Labels are rewritten right after the purchase request as well as in the AdRimossi callback.
	SetScritte();
    }

    /// <summary>
    /// Called by IAPManager once the purchase is answered paid, after the product's callback has put
    /// the diamonds in the save.
    /// </summary>
    private void CallbackDiamanti()
    {
	StartCoroutine(CallbackIAPCoroutine());
    }

    private IEnumerator CallbackIAPCoroutine()
    {
	// The refresh is put off by one frame, so it runs in a later frame than the callback that
	// started it.
	yield return null;

	SetScritte();
    }

    private void AdRimossi()
    {
	SetScritte();
    }

    public void RestorePurchases()
    {
	Controller.Instance.iAPManager.RestorePurchases();
    }
}
