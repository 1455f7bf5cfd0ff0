using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using EasyMobile;

public class TestEasyMobile : MonoBehaviour
{

    // Impostazioni
    [Header("InputField")]
    public InputField inputFieldLeaderboard;
    public InputField inputFieldLeaderboardPunteggio;
    public Text scrittaPosizioneInClassifica;
    [Header("Achievement Input Field")]
    public InputField inputFieldAchievement;

    // Salvataggi cloud input field
    [Header("Cloud save")]
    public InputField inputFieldCloud;
    private SavedGame salvataggioCorrente;

    public void Start()
    {
        Inizializza();
    }

    public void Inizializza()
    {
        // Init runs once; later calls skip it.
        if (!RuntimeManager.IsInitialized())
        {
            RuntimeManager.Init();
        }
    }

    // Invia punteggio
    public void SubmitScore()
    {
        // int.Parse throws on empty or non-numeric text, before anything reaches the server.
        int punteggioLeaderboard = int.Parse(inputFieldLeaderboardPunteggio.text);
        string nomeLeaderboard = inputFieldLeaderboard.text;

        Debug.Log($"Invio punteggio {punteggioLeaderboard} nella classifica con id {nomeLeaderboard}");

        if (!GameServices.IsInitialized())
        {
            GameServices.Init();
        }

        // Facciamo partire una interazione con il server - Start interaction with the server to submit score
        GameServices.ReportScore(punteggioLeaderboard, nomeLeaderboard, ScoreSubmitted);
    }

    private void ScoreSubmitted(bool esito)
    {
        if (esito)
        {
            Debug.Log("Successfully submitted new high score!");

            // Builds the score from the input fields again instead of the server, so rank is not
            // known from this object.
            AggiornaPosizione(inputFieldLeaderboard.text, new UnityEngine.SocialPlatforms.Impl.Score(inputFieldLeaderboard.text, int.Parse(inputFieldLeaderboardPunteggio.text)));
        }
        else
        {
            Debug.LogWarning("Submitting high score failed.");
        }
    }

    // Carica leaderboard
    public void LoadScore()
    {
        string nomeLeaderboard = inputFieldLeaderboard.text;

        Debug.Log($"Richiedendo leaderboard con id '{nomeLeaderboard}'.");

        if (!GameServices.IsInitialized())
        {
            GameServices.Init();
        }

        // The callback runs only with a score; a null score is dropped without a log.
        GameServices.LoadLocalUserScore(nomeLeaderboard, (nome, punteggio) =>
        {
            if (punteggio != null)
            {
                Debug.Log("Found local score: " + punteggio.value);
                AggiornaPosizione(nome, punteggio);
            }
        });
    }

    /// <summary>
    /// punteggio must not be null; rank is only filled for scores returned by the game service.
    /// </summary>
    private void AggiornaPosizione(string nomeLeaderboard, IScore punteggio)
    {
        // First check if local user's score is available
        Debug.Log("Found local score: " + punteggio.value);

        // Another approach to get local score is to use 
        // Leaderboard.LocalUserScore property. However, you need
        // to query the Leaderboard for a player's score
        // before using this property.

        // Another important note: punteggio.rank field is only available 
        // for L.U.Ss obtained from the Game Service.
        Debug.Log($"Local user's score object: Rank: {punteggio.rank}, score value: {punteggio.value}, category: {punteggio.leaderboardID}");

        // Display score rank
        scrittaPosizioneInClassifica.text = $"Player's current rank is {punteggio.rank}";
    }

    // Mostra leaderboard
    public void MostraLeaderboard()
    {
        GameServices.ShowLeaderboardUI(inputFieldLeaderboard.text);
    }

    // Mostra achievement
    public void MostraAchievement()
    {
        GameServices.ShowAchievementsUI();
    }

    // Sblocco achievement
    public void SbloccaAchievement()
    {
        GameServices.UnlockAchievement(inputFieldAchievement.text);
    }

    // Apri salvataggio cloud
    public void ApriSalvataggioCloud()
    {
        var nomeSalvataggio = inputFieldCloud.text;
        Debug.Log($"Opening Saved Game with name '{nomeSalvataggio}' ...");

        // An empty name is still sent to the service.
        GameServices.SavedGames.OpenWithAutomaticConflictResolution(nomeSalvataggio, (savedGame, error) =>
        {
            if (error == null)
            {
                salvataggioCorrente = savedGame;
                if (savedGame.IsOpen)
                {
                    Debug.Log("Open Saved Game success and is now open.");
                    CaricaValore();
                }
                else
                {
                    Debug.Log("Open Saved Game success but is still closed. Since this is not the result of any merge conflicts, let's try to open it again.");
                    // Tries again with no limit, so a save that stays closed repeats this call.
                    ApriSalvataggioCloud();
                }
            }
            else
            {
                Debug.LogWarning("Open Saved Game failed with error: " + error);
            }
        });
    }

    // Salvataggio
    public void SalvaValore()
    {
        // Prendiamo il valore da salvare
        var sParam = inputFieldCloud.text;

        Debug.Log("Salvando " + sParam + " nel cloud...");

        // TIre il primo valore come stringa
        var sToSave = System.Text.Encoding.UTF8.GetBytes(sParam);

        // Get saved games info
        var salvataggio = salvataggioCorrente;

        Debug.Log("Saved game info: " + salvataggio.ToString());

        // Mandiamo i bytes al salvataggio aperto
        GameServices.SavedGames.WriteSavedGameData(salvataggio, sToSave, CallbackSalvato);
    }

    // Callback quando salviamo sul cloud
    private void CallbackSalvato(SavedGame salvataggio, string errore)
    {
        if (errore == null)
        {
            Debug.Log("Salvataggio effettuato con successo!");
        }
        else
        {
            Debug.LogWarning("Salvataggio cloud fallito" + errore);
        }
    }

    //Caricare salvataggio su cloud
    public void CaricaValore()
    {
        Debug.Log("Loading saved value from cloud...");
        // Reads the saved game currently open; ApriSalvataggioCloud calls this after a successful
        // open.
        var salvataggio = salvataggioCorrente;

        GameServices.SavedGames.ReadSavedGameData(salvataggio, CallbackCaricato);
    }

    // Callback per caricare il salvataggio
    void CallbackCaricato(SavedGame salvataggio, byte[] contenutoSalvataggio, string errore)
    {
        if (errore == null)
        {
            if (contenutoSalvataggio != null)
            {
                // Decoded as UTF-8 to match how SalvaValore encoded it.
                var sLoaded = System.Text.Encoding.UTF8.GetString(contenutoSalvataggio);
                inputFieldCloud.text = sLoaded;
            }
            else
            {
                Debug.LogWarning("Read Saved Game Data operation has empty data.");
            }
        }
        else
        {
            Debug.LogWarning("Read Saved Game Data operation failed with error: " + errore);
        }
    }
}
