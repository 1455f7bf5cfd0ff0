using System;
using UnityEngine;
using System.Linq;

public static class Risorse 
{
    /// <summary>
    /// Da un enum di ambientazione, tira fuori l'AssetAmbientazione che rappresenta la scena corrispondente
    /// </summary>
    public static AssetAmbientazione PrendiAssetAmbientazione(Ambientazione ambientazione)
    {
        // Formattiamo
        string caricareAssetAmbientazione = Enum.GetName(typeof(Ambientazione), ambientazione).CapitalizeFirst();

        // Tutto giusto formattato
        caricareAssetAmbientazione += "_AssetAmbientazione";

        // Tiramo fuori la risorsa, e restituiamola
        // Null when there is no asset with that name; no error is logged here, unlike
        // PrendiLivello.
        return Resources.Load<AssetAmbientazione>("Asset_Ambientazioni/" + caricareAssetAmbientazione);
    }

    /// <summary>
    /// Tira fuori tutti gli AssetAmbientazione
    /// </summary>
    public static AssetAmbientazione[] PrendiTuttiAssetAmbientazione()
    {
        return Resources.LoadAll<AssetAmbientazione>("Asset_Ambientazioni");
    }

    /// <summary>
    /// Decifra da un numero intero il livello, dal nome dell'asset corrispondente
    /// </summary>
    public static Livello PrendiLivello(int numeroLivello)
    {
        // Formattiamo con 2 interi, quindi se il numero è 9 diventa 09, basta questo
        string numeroADueCifre = numeroLivello.ToString("0#");

        // Formattiamo
        string loadScena = "livello_" + numeroADueCifre;

        // Tiramo fuori la risorsa, e restituiamola
        var scenaCercata = Resources.Load<Livello>("Asset_Livelli/" + loadScena);

        // Cerchiamo quella scena, con questo nome
        if (scenaCercata == null)
            Debug.LogError("Non ho trovato quella Livello " + loadScena);

        // Cerchiamo quella scena, con questo nome
        if (scenaCercata != null)
            return scenaCercata;
        // Returns null for a missing level, after the error is logged.
        return default;
    }

    /// <summary>
    /// Prende tutti i livelli che ci sono
    /// </summary>
    public static Livello[] PrendiTuttiLivelli(bool usaOrdineCorretto = true)
    {
        string nomeFolder;
        if (usaOrdineCorretto)
            nomeFolder = "Asset_Livelli_OrdineCorretto";
        else
            nomeFolder = "Asset_Livelli";

        // Ci cerchiamo tutti gli asset livello, non vogliamo che per errore venga caricato anche una pecora o roba così
        return Resources.LoadAll<Livello>(nomeFolder);
    }

    public static DatiSkin PrendiDatiSkin(Skin skin)
    {
        // Tiramo fuori la risorsa, e restituiamola
        return Resources.Load<DatiSkin>("Asset_Skin/DatiSkin_" + Enum.GetName(typeof(Skin), skin));
    }

    public static DatiSkin[] PrendiTuttiDatiSkin()
    {
        var dati = Resources.LoadAll<DatiSkin>("Asset_Skin").ToList();

        // Sorts by the number after the last underscore, so 2 comes before 10; a name without a
        // number there makes int.Parse throw.
        dati.Sort(delegate (DatiSkin A, DatiSkin B)
        {
            // L'ultimo valore in un underscore decide l'ordine, negativo maggiore di questo e viceversa
            // Non usiamo CompareTo perchè si usa per fare prima in ordine alfabetico invece che in ordine di numero in se
            int valoreA = int.Parse(A.GetTextAfterAllLast("_"));
            int valoreB = int.Parse(B.GetTextAfterAllLast("_"));
            // Subtraction is fine for small numbers, but may overflow for values near int limits.
            return valoreA - valoreB;
        });

        return dati.ToArray();
    }
}
