using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
#if UNITY_EDITOR
using UnityEditor;
#endif


public class AdManager : Singleton<AdManager>, IUnityAdsListener
{
    [Header("Tempo di attesa prima di inizializzare ADS")]
    [Tooltip("Rinvia l'inizializzazione di Ads di X secondi dall'avvio dell'app")]
    public float delayInizializzazione = 0.2f;

    [Tooltip("ID dell'account Android per inizializzare la piattaforma ADS")]
    public string gameIdAndroid = "YOUR_ANDROID_GAME_ID";

    [Tooltip("ID dell'account Apple per inizializzare la piattaforma ADS")]
    public string gameIdApple = "YOUR_IOS_GAME_ID";

    [Tooltip("Abilita o disabilita test mode")]
    public bool testMode;

    [Tooltip("Finta assenza di connessione")]
    public bool simulaConnessioneAssente;

    [Header("Limiti ADS in sessione")]
    [Tooltip("Fuori playmode rimuove definitivamente gli ADS")]
    public bool adRimossi = false;

    public int adMassimiInUnaSessione = 100;

    public int rewardedAdMassimiInUnaSessione = 100;

    [Space]
    [Header("Statistiche")]
    [HideInInspector]
    public int rewardedAdMostrati;

    [HideInInspector]
    public int adMostrati = 0;

    const string placementId = "video";
    const string rewardedPlacementId = "rewardedVideo";

    public Action callbackSuccessoRewardedAd;
    public Action callbackFallimentoRewardedAd;

    public void RimuoviAds()
    {

#if UNITY_EDITOR
        AssetDatabase.LoadAssetAtPath<AdManager>("Assets/AD manager.prefab").adRimossi=true;
        #endif
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(delayInizializzazione);
        Inizializza();
    }

    /// <summary>
    /// Called by Controller.InizializzaManager.
    /// </summary>
    public void Init()
    {
        Inizializza();
    }

    public void Inizializza()
    {

        #if UNITY_EDITOR
        if (!adRimossi)
        {
            bool loadSegnalato = false;
            while (!loadSegnalato)
            {
                try
                {
                    AssetDatabase.LoadAssetAtPath<AdManager>("Assets/AD manager.prefab").adRimossi = false;
                    loadSegnalato = true;
                }
                catch { }
                break;
            }
        }
        #endif

        if (adRimossi)
        {
            return;
        }

        if (simulaConnessioneAssente)
        {
            Debug.Log("Connessione simulata non disponibile");
            return;
        }

        if (!Advertisement.isSupported)
        {
            Debug.Log("Advertisement non supportato");
            return;
        }

        if (Advertisement.isInitialized)
        {
            Debug.Log("Advertisement già inizializzato");
            return;
        }

    #if (UNITY_IOS || UNITY_IPHONE)
        Advertisement.Initialize(gameIdApple, testMode);
    #elif (UNITY_ANDROID || UNITY_EDITOR)
        Advertisement.Initialize(gameIdAndroid, testMode);
    #endif

    }


    public void ShowAd()
    {
        if (adRimossi || Controller.Instance.salvataggio.pubblicitaRimosse)
        {
            return;
        }

        if (adMostrati >= adMassimiInUnaSessione)
        {
            Debug.Log("Superato il limite giornaliero di annunci mostrati");
            return;
        }

        if (Advertisement.IsReady())
        {
            adMostrati++;
            Advertisement.AddListener(this);
            Advertisement.Show(placementId);
        }
        else
        {
            Debug.Log("Ad NON PRONTO");
        }

    }



    public void ShowRewardedAd(Action callbackSuccesso, Action callbackFallimento = null)
    {
        if (adRimossi)
        {
            if (callbackFallimento != null)
            {
                callbackFallimento();
            }
            return;
        }

        if (rewardedAdMostrati >= rewardedAdMassimiInUnaSessione)
        {
            Debug.Log("Superato il limite giornaliero di annunci rewarded");
            if (callbackFallimento != null)
            {
                callbackFallimento();
            }
            return;
        }

        if (Advertisement.IsReady(rewardedPlacementId))
        {
            this.callbackSuccessoRewardedAd = callbackSuccesso;
            this.callbackFallimentoRewardedAd = callbackFallimento;
            rewardedAdMostrati++;
            Advertisement.AddListener(this);
            Advertisement.Show(rewardedPlacementId);
        }
        else
        {
            Debug.Log("Rewarded ad NON PRONTO");
            if (callbackFallimento != null)
            {
                callbackFallimento();
            }
        }
    }

    /// <summary>
    /// Dà la ricompensa senza mostrare l'annuncio.
    /// </summary>
    public void Gratis()
    {
        if (callbackSuccessoRewardedAd != null)
        {
            callbackSuccessoRewardedAd();
        }
    }

    public bool CheckAd()
    {
        if (Advertisement.IsReady())
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool CheckRewardedAd()
    {
        if (Advertisement.IsReady(rewardedPlacementId))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    #region implements IUnityAdsListener

    public void OnUnityAdsReady(string placementId)
    { }

    public void OnUnityAdsDidFinish(string placementId, ShowResult showResult)
    {
        if (placementId == rewardedPlacementId)
        {
            if (showResult == ShowResult.Failed)
            {
                // Ad failed
                Debug.Log("Errore annuncio");
                if (callbackFallimentoRewardedAd != null)
                {
                    callbackFallimentoRewardedAd();
                }
            }
            else if (showResult == ShowResult.Skipped)
            {
                if (callbackFallimentoRewardedAd != null)
                {
                    callbackFallimentoRewardedAd();
                }
                // user did not watch the ad to completion, so don't reward the user
            }
            else if (showResult == ShowResult.Finished)
            {
                  
                if (callbackSuccessoRewardedAd != null)
                {
                    callbackSuccessoRewardedAd();
                }
            }
            callbackSuccessoRewardedAd = null;
            callbackFallimentoRewardedAd = null;
        }
    }

    public void OnUnityAdsDidError(string message)
    {
        Debug.Log("Errore annuncio: " + message);
        if (callbackFallimentoRewardedAd != null)
        {
            callbackFallimentoRewardedAd();
        }
        callbackSuccessoRewardedAd = null;
        callbackFallimentoRewardedAd = null;
    }

    public void OnUnityAdsDidStart(string placementId)
    {

    }

    #endregion
}
