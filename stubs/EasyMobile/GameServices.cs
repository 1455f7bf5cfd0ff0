// Stand-in for EasyMobile's game services (Game Center / Google Play Games): a sign-in service with one local
// user, signed in a frame after Init. Scores (the best per leaderboard, by the order the settings asset gives it: the
// lower time on a race board), achievement progress and saved games are kept in files under
// Application.persistentDataPath/GameServices; answers come a frame later. The leaderboard
// and achievement screens are recorded and shown by printing what they hold (each leaderboard's score, each
// achievement's progress). Motore.Azzera signs the user out (the files stay).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace EasyMobile
{
    public static class GameServices
    {
        sealed class Profilo
        {
            public Dictionary<string, long> punteggi = new Dictionary<string, long>();
            public Dictionary<string, double> achievement = new Dictionary<string, double>();
        }

        static bool autenticato, inAccesso;
        static readonly List<string> schermate = new List<string>();

        static GameServices()
        {
            Motore.RegistraAzzeramento(() =>
            {
                autenticato = inAccesso = false;
                schermate.Clear();
                UserLoginSucceeded = null; UserLoginFailed = null;
                AccessoRifiutato = false;
            });
        }

        public static event Action UserLoginSucceeded;
        public static event Action UserLoginFailed;

        /// <summary>Test side: the next sign-ins fail (UserLoginFailed) while this is set.</summary>
        public static bool AccessoRifiutato { get; set; }

        /// <summary>Host/test side: the screens the game asked for ("Leaderboard:id", "Leaderboard", "Achievements").</summary>
        public static IReadOnlyList<string> SchermateMostrate { get { return schermate; } }

        /// <summary>The folder of the local user's data.</summary>
        public static string Cartella { get { string c = Path.Combine(Application.persistentDataPath, "GameServices"); Directory.CreateDirectory(c); return c; } }

        public static SavedGameClient SavedGames { get; } = new SavedGameClient();

        /// <summary>Whether the local user is signed in.</summary>
        public static bool IsInitialized() { return autenticato; }

        /// <summary>Signs the local user in: a frame later, UserLoginSucceeded (or UserLoginFailed if a test refused it).</summary>
        public static void Init()
        {
            if (autenticato || inAccesso) return;
            inAccesso = true;
            Differiti.TraFrame(2, () =>
            {
                inAccesso = false;
                if (AccessoRifiutato) { Debug.Log("Game services stand-in: sign-in refused"); UserLoginFailed?.Invoke(); return; }
                autenticato = true;
                Debug.Log("Game services stand-in: local user signed in");
                UserLoginSucceeded?.Invoke();
            });
        }

        public static void SignOut() { autenticato = false; Debug.Log("Game services stand-in: signed out"); }

        /// <summary>Keeps the score if it beats the user's best on that leaderboard by its order; answers true a frame later (false when signed out).</summary>
        public static void ReportScore(long score, string leaderboardName, Action<bool> callback = null)
        {
            if (!Autenticato("report score")) { Rispondi(() => callback?.Invoke(false)); return; }
            Profilo p = Leggi();
            if (!p.punteggi.TryGetValue(leaderboardName, out long migliore) || (EM_Settings.IsCrescente(leaderboardName) ? score < migliore : score > migliore)) { p.punteggi[leaderboardName] = score; Scrivi(p); }
            Rispondi(() => callback?.Invoke(true));
        }

        /// <summary>The user's best score on the leaderboard (rank 1: the only user here), or null if none; a frame later.</summary>
        public static void LoadLocalUserScore(string leaderboardName, Action<string, IScore> callback)
        {
            if (!Autenticato("load score")) { Rispondi(() => callback?.Invoke(leaderboardName, null)); return; }
            Score punteggio = Leggi().punteggi.TryGetValue(leaderboardName, out long v) ? new Score(leaderboardName, v) { posizione = 1 } : null;
            Rispondi(() => callback?.Invoke(leaderboardName, punteggio));
        }

        /// <summary>Shows the scores of that leaderboard (of every leaderboard when null).</summary>
        public static void ShowLeaderboardUI(string leaderboardName)
        {
            if (!Mostra(leaderboardName == null ? "Leaderboard" : "Leaderboard:" + leaderboardName)) return;
            foreach (var punteggio in Leggi().punteggi.Where(p => leaderboardName == null || p.Key == leaderboardName)) Debug.Log("  " + punteggio.Key + ": 1. local user " + punteggio.Value);
        }

        /// <summary>Shows each achievement with its progress.</summary>
        public static void ShowAchievementsUI()
        {
            if (!Mostra("Achievements")) return;
            foreach (var achievement in Leggi().achievement) Debug.Log("  " + achievement.Key + ": " + achievement.Value + "%" + (achievement.Value >= 100.0 ? " unlocked" : ""));
        }

        public static void UnlockAchievement(string achievementName, Action<bool> callback = null) { ReportAchievementProgress(achievementName, 100.0, callback); }

        /// <summary>Keeps the achievement's progress in percent (it only grows; 100 is unlocked).</summary>
        public static void ReportAchievementProgress(string achievementName, double progress, Action<bool> callback = null)
        {
            if (!Autenticato("report achievement")) { Rispondi(() => callback?.Invoke(false)); return; }
            Profilo p = Leggi();
            double nuovo = Math.Clamp(progress, 0.0, 100.0);
            if (!p.achievement.TryGetValue(achievementName, out double prima) || nuovo > prima) { p.achievement[achievementName] = nuovo; Scrivi(p); }
            Rispondi(() => callback?.Invoke(true));
        }

        internal static bool Autenticato(string cosa)
        {
            if (autenticato) return true;
            Debug.Log("Game services stand-in: can't " + cosa + ", the user is not signed in");
            return false;
        }

        internal static void Rispondi(Action risposta) { Differiti.TraFrame(2, risposta); }

        static bool Mostra(string schermata)
        {
            if (!Autenticato("show " + schermata)) return false;
            schermate.Add(schermata);
            Debug.Log("Game services stand-in: showing " + schermata);
            return true;
        }

        static string FileProfilo { get { return Path.Combine(Cartella, "Profilo.json"); } }

        static Profilo Leggi() { return File.Exists(FileProfilo) ? JsonConvert.DeserializeObject<Profilo>(File.ReadAllText(FileProfilo)) ?? new Profilo() : new Profilo(); }

        static void Scrivi(Profilo p) { File.WriteAllText(FileProfilo, JsonConvert.SerializeObject(p, Formatting.Indented)); }
    }

    /// <summary>A saved game of the local user, open once OpenWithAutomaticConflictResolution has answered.</summary>
    public class SavedGame
    {
        internal SavedGame(string nome) { Name = nome; }

        public string Name { get; }
        public bool IsOpen { get; internal set; }
        public DateTime ModificationDate { get; internal set; }
        public TimeSpan TotalTimePlayed { get; internal set; }

        public override string ToString() { return "[SavedGame: Name=" + Name + ", IsOpen=" + IsOpen + ", ModificationDate=" + ModificationDate + ", TotalTimePlayed=" + TotalTimePlayed + "]"; }
    }

    /// <summary>Saved games kept as files (name.dat, and name.json for the date) under GameServices/SavedGames; answers a frame later.</summary>
    public class SavedGameClient
    {
        sealed class Metadati { public DateTime modifica; public double secondiGiocati; }

        internal SavedGameClient() { }

        static string Cartella { get { string c = Path.Combine(GameServices.Cartella, "SavedGames"); Directory.CreateDirectory(c); return c; } }

        static string File(string nome, string estensione)
        {
            string sicuro = new string(nome.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c).ToArray());
            return Path.Combine(Cartella, sicuro + estensione);
        }

        public void OpenWithAutomaticConflictResolution(string name, Action<SavedGame, string> callback)
        {
            if (!GameServices.Autenticato("open a saved game")) { GameServices.Rispondi(() => callback?.Invoke(null, "User is not authenticated")); return; }
            if (string.IsNullOrEmpty(name)) { GameServices.Rispondi(() => callback?.Invoke(null, "Saved game name is empty")); return; }
            var salvataggio = new SavedGame(name) { IsOpen = true };
            string meta = File(name, ".json");
            if (System.IO.File.Exists(meta))
            {
                Metadati m = JsonConvert.DeserializeObject<Metadati>(System.IO.File.ReadAllText(meta));
                salvataggio.ModificationDate = m.modifica;
                salvataggio.TotalTimePlayed = TimeSpan.FromSeconds(m.secondiGiocati);
            }
            GameServices.Rispondi(() => callback?.Invoke(salvataggio, null));
        }

        public void WriteSavedGameData(SavedGame savedGame, byte[] data, Action<SavedGame, string> callback)
        {
            string errore = Controlla(savedGame);
            if (errore == null)
            {
                savedGame.ModificationDate = DateTime.Now;
                System.IO.File.WriteAllBytes(File(savedGame.Name, ".dat"), data ?? new byte[0]);
                System.IO.File.WriteAllText(File(savedGame.Name, ".json"), JsonConvert.SerializeObject(new Metadati { modifica = savedGame.ModificationDate, secondiGiocati = savedGame.TotalTimePlayed.TotalSeconds }));
            }
            GameServices.Rispondi(() => callback?.Invoke(savedGame, errore));
        }

        /// <summary>The saved bytes (empty for a saved game never written).</summary>
        public void ReadSavedGameData(SavedGame savedGame, Action<SavedGame, byte[], string> callback)
        {
            string errore = Controlla(savedGame);
            byte[] dati = null;
            if (errore == null) { string f = File(savedGame.Name, ".dat"); dati = System.IO.File.Exists(f) ? System.IO.File.ReadAllBytes(f) : new byte[0]; }
            GameServices.Rispondi(() => callback?.Invoke(savedGame, dati, errore));
        }

        static string Controlla(SavedGame salvataggio)
        {
            if (!GameServices.Autenticato("use a saved game")) return "User is not authenticated";
            if (salvataggio == null) return "Saved game is null";
            return salvataggio.IsOpen ? null : "Saved game is not open";
        }
    }
}
