using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using EasyMobile;

public class EasyMobileProManager : SingletonIstanziabile<EasyMobileProManager>
{

    /// <summary>
    /// Reads the live library state on each access rather than caching it.
    /// </summary>
    public bool isInizializzato
    {
        get
        {
            return RuntimeManager.IsInitialized();
        }
    }

    public bool isGameServicesInizializzato
    {
        get
        {
            return GameServices.IsInitialized();
        }
    }

    /// <summary>
    /// Starts false; set by the login events below and cleared by SignOut.
    /// </summary>
    public bool isLoggedIn;

    private bool isLoginInCorso;

    public SavedGame salvataggioCloud;

    // Use this for initialization
    private void Start()
    {
    }

    private void OnEnable()
    {
        // The events are static, so the handlers are added here and removed in OnDisable, in
        // matching pairs; otherwise a disabled or destroyed instance would keep receiving login
        // results.
        GameServices.UserLoginSucceeded += OnUserLoginSucceeded;
        GameServices.UserLoginFailed += OnUserLoginFailed;
    }

    private void OnDisable()
    {
        GameServices.UserLoginSucceeded -= OnUserLoginSucceeded;
        GameServices.UserLoginFailed -= OnUserLoginFailed;
    }

    // Use this for initialization
    public void Inizializza()
    {
        RuntimeManager.Init();
    }

    /// <summary>
    /// Called by Controller.InizializzaManager: starts the runtime and signs the player in to the game services.
    /// </summary>
    public void Init()
    {
        Inizializza();
        InizializzaGameServices();
    }

    /// <summary>
    /// Signs in and waits for the login events; callback gets whether the player is signed in.
    /// </summary>
    public IEnumerator LogIn(Action<bool> callback)
    {
        if (!GameServices.IsInitialized())
        {
            isLoginInCorso = true;
            InizializzaGameServices();
            while (isLoginInCorso)
                yield return null;
        }
        else
            isLoggedIn = true;
        callback(isLoggedIn);
    }

    //Inizializzazione dei Game Services da Google Play
    public void InizializzaGameServices()
    {
        GameServices.Init();
    }

    public void MostraLeaderboard(string idLeaderboard = null)
    {
        GameServices.ShowLeaderboardUI(idLeaderboard);
    }

    public void SubmitScore(long punteggio, string nomeLeaderboard, Action<bool> callback = null)
    {
        GameServices.ReportScore(punteggio, nomeLeaderboard, callback);
    }

    public void CaricaPunteggioLocale(string nomeLeaderboard, Action<string, IScore> callback)
    {
        GameServices.LoadLocalUserScore(nomeLeaderboard, callback);
    }

    public void MostraAchievement()
    {
        GameServices.ShowAchievementsUI();
    }

    public void SbloccaAchievement(string nomeAchievement)
    {
        GameServices.UnlockAchievement(nomeAchievement);
    }

    public void AumentaProgressoAchievement(string nomeAchievement, float percentuale)
    {
        GameServices.ReportAchievementProgress(nomeAchievement, percentuale);
    }

    public void ApriSalvataggioCloud(string nomeSalvataggio, Action<SavedGame, string> callback = null)
    {
        // The open is asynchronous: salvataggioCloud is not set yet when this returns, only later
        // inside CallbackSalvataggioAperto, and then callback is told.
        GameServices.SavedGames.OpenWithAutomaticConflictResolution(nomeSalvataggio, (salvataggio, errore) =>
        {
            CallbackSalvataggioAperto(salvataggio, errore);
            if (callback != null) callback(salvataggio, errore);
        });
    }

    private void CallbackSalvataggioAperto(SavedGame salvataggio, string errore)
    {
        if (string.IsNullOrEmpty(errore))
        {
            // Only replaced when there is no error; on a failed open the previous save, possibly
            // null, stays in place.
            salvataggioCloud = salvataggio;
        }
    }

    public void ScriviSalvataggioCloud(SavedGame salvataggio, byte[] data, Action<SavedGame, string> callback)
    {
        GameServices.SavedGames.WriteSavedGameData(salvataggio, data, callback);
    }

    public void LeggiSalvataggioCloud(SavedGame salvataggio, Action<SavedGame, byte[], string> callback)
    {
        GameServices.SavedGames.ReadSavedGameData(salvataggio, callback);
    }

    public void SignOut(Action<bool> callback = null)
    {
        GameServices.SignOut();
        isLoggedIn = false;
        if (callback != null) callback(true);
    }

    //se e' andato tutto bene con l'auth
    private void OnUserLoginSucceeded()
    {
        isLoggedIn = true;
        isLoginInCorso = false;
    }

    //se l'auth fallisce
    private void OnUserLoginFailed()
    {
        isLoggedIn = false;
        isLoginInCorso = false;
    }


}
