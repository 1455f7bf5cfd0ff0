/*
 * Extension helpers that step through the setting enum in a cycle, find a setting's assets in an
 * array, map game modes to menus and back, convert weekdays between the system enum and the local
 * one, and format a race record as text. Each method stands alone and keeps no state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using NaughtyAttributes;

public static class ExtensionMethod
{
    /// <summary>
    /// Returns the value after the given one, wrapping from the last back to the first. With
    /// exclusions, it keeps stepping past excluded values.
    /// </summary>
    public static Ambientazione PrendiAmbientazioneSuccessiva(this Ambientazione ambientazione, Ambientazione[] ambientazioniDaEscludere = null)
    {
        if (ambientazioniDaEscludere != null && ambientazioniDaEscludere.Length > 0)
        {
            List<Ambientazione> ambientazioniDisponibili = new List<Ambientazione>();
            // Every index from 0 to the name count minus one is taken as a value, so the enum's
            // values are treated as contiguous from 0.
            for (int i = 0; i < Enum.GetNames(typeof(Ambientazione)).Length; i++) ambientazioniDisponibili.Add((Ambientazione)i);
            foreach (Ambientazione ambientazioneDaEscludere in ambientazioniDaEscludere)
                ambientazioniDisponibili.Remove(ambientazioneDaEscludere);

            Ambientazione successiva = ambientazione.PrendiAmbientazioneSuccessiva();
            // Stops on the first value that is not excluded, or on coming back to the start. If
            // every other value is excluded, the start itself is returned, even if it is excluded.
            // Example with values 0, 1, 2, start 2 and 0 excluded: 0 is skipped and 1 is returned.
            while (successiva != ambientazione && !ambientazioniDisponibili.Contains(successiva))
                successiva = successiva.PrendiAmbientazioneSuccessiva();
            return successiva;
        }
        else
        {
            // Without exclusions the last value wraps to 0, and any other value goes up by one.
            return (ambientazione == (Ambientazione)Enum.GetNames(typeof(Ambientazione)).Length - 1) ? 0 : ambientazione + 1;
        }
    }

    /// <summary>
    /// Returns the first entry, in array order, whose setting matches. If none matches, it logs an
    /// error and returns null, so callers must handle null.
    /// </summary>
    public static AssetAmbientazione TrovaAssetAmbientazioneInLista(this AssetAmbientazione[] lista, Ambientazione ambientazioneDaTrovare)
    {
        foreach (AssetAmbientazione assetAmbientazione in lista)
            if (assetAmbientazione.ambientazione == ambientazioneDaTrovare)
                return assetAmbientazione;

        Debug.LogError("Nella lista non ci sono AssetAmbientazione per " + ambientazioneDaTrovare.ToString());
        return null;
    }

    public static TipoMenu ConvertiInMenu(this Modalita modalita)
    {
        TipoMenu tipoMenu;
        switch (modalita)
        {
            case Modalita.Arcade: tipoMenu = TipoMenu.Arcade; break;
            case Modalita.Story: tipoMenu = TipoMenu.Story; break;
            case Modalita.Race: tipoMenu = TipoMenu.Race; break;
            // Tutorial modes open their parent menu, except the arcade tutorial, which goes to the
            // main menu.
            case Modalita.TutorialStory: tipoMenu = TipoMenu.Story; break;
            case Modalita.TutorialArcade: tipoMenu = TipoMenu.Main; break;
            default:
                Debug.LogWarning("Modalità non prevista");
                tipoMenu = TipoMenu.Main;
                break;
        }
        return tipoMenu;
    }

    public static Modalita ConvertiInModalita(this TipoMenu menu)
    {
        Modalita modalita;
        switch (menu)
        {
            case TipoMenu.Arcade: modalita = Modalita.Arcade; break;
            case TipoMenu.Story: modalita = Modalita.Story; break;
            case TipoMenu.Race: modalita = Modalita.Race; break;
            // Main and any other menu end up here as Arcade, so a mode converted to a menu and
            // back can differ, as TutorialStory becomes Story.
            default:
                Debug.LogWarning("Modalità non prevista");
                modalita = Modalita.Arcade;
                break;
        }
        return modalita;
    }

    public static bool IsArcade(this Modalita modalita)
    {
        return modalita == Modalita.Arcade || modalita == Modalita.TutorialArcade;
    }

    public static bool IsStory(this Modalita modalita)
    {
        return modalita == Modalita.Story || modalita == Modalita.TutorialStory;
    }

    public static bool IsRace(this Modalita modalita)
    {
        return modalita == Modalita.Race;
    }

    public static GiornoDellaSettimana ConvertiGiornoSettimana(this System.DayOfWeek giorno)
    {
        GiornoDellaSettimana giornoDellaSettimana;
        switch (giorno)
        {
            case System.DayOfWeek.Sunday: giornoDellaSettimana = GiornoDellaSettimana.Domenica; break;
            case System.DayOfWeek.Monday: giornoDellaSettimana = GiornoDellaSettimana.Lunedi; break;
            case System.DayOfWeek.Tuesday: giornoDellaSettimana = GiornoDellaSettimana.Martedi; break;
            case System.DayOfWeek.Wednesday: giornoDellaSettimana = GiornoDellaSettimana.Mercoledi; break;
            case System.DayOfWeek.Thursday: giornoDellaSettimana = GiornoDellaSettimana.Giovedi; break;
            case System.DayOfWeek.Friday: giornoDellaSettimana = GiornoDellaSettimana.Venerdi; break;
            // Saturday is the only day left, so default covers it.
            default: giornoDellaSettimana = GiornoDellaSettimana.Sabato; break;
        }
        return giornoDellaSettimana;
    }

    public static System.DayOfWeek ConvertiGiornoSettimana(this GiornoDellaSettimana giorno)
    {
        // Monday is 0 here and 1 in DayOfWeek, so every day but Sunday is one further on there.
        return (giorno == GiornoDellaSettimana.Domenica) ? System.DayOfWeek.Sunday : (System.DayOfWeek)((int)giorno + 1);
    }

    /// <summary>
    /// Splits the count in units of 60: minutes are value / 3600, seconds are (value % 3600) / 60,
    /// and the last field is value % 60, each padded to two digits. Example: 7385 gives 2, 3 and 5,
    /// so "02:03:05".
    /// </summary>
    public static string ConvertiInStringaRecordCorsa(this int centesimiDiSecondo)
    {
        int minuti = centesimiDiSecondo / (60 * 60);
        int secondi = (centesimiDiSecondo % (60 * 60)) / 60;
        int centesimi = (centesimiDiSecondo % (60 * 60)) % 60;

        return (minuti >= 10 ? "" + minuti : "0" + minuti) + ":" + (secondi >= 10 ? "" + secondi : "0" + secondi) + ":" + (centesimi >= 10 ? "" + centesimi : "0" + centesimi);
    }
}
