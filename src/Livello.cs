using UnityEngine;

[CreateAssetMenu(fileName = "Livello", menuName = "Livelli/Livello")]
public class Livello : ScriptableObject
{
    public Ambientazione ambientazione = Ambientazione.Cielo;
    public VariabiliLivello variabili = new VariabiliLivello();
    public DatiMosseConsentite mosseConsentite = new DatiMosseConsentite();

    /// <summary>
    /// When false, tracciaMusicale is greyed out in the inspector.
    /// </summary>
    public bool sovrascriviMusica = false;
    [EnableIf("sovrascriviMusica")]
    public TracciaMusicale tracciaMusicale;

    [Reordable]
    public EventoLivello[] eventiPiolo;
    [Reordable]
    public EventoLivello[] eventiUpdate;

    public DatiPiolo[] mappa;

    /// <summary>
    /// The hand given at the end of the level; tipo NoType gives none.
    /// </summary>
    public ManoSbloccata manoSbloccataAllaFine = new ManoSbloccata() { tipo = TipoMano.NoType };
    /// <summary>
    /// The modes in which finishing this level does not arm the interstitial ad.
    /// </summary>
    public Modalita[] modalitaSenzaInterstitialAd = new Modalita[0];

    public bool IsInterstitialAdDisabilitataPerQuestoLivello(Modalita modalita)
    {
        return System.Array.IndexOf(modalitaSenzaInterstitialAd, modalita) >= 0;
    }

    /// <summary>
    /// Both getters read straight from variabili, so score and time are set per level there.
    /// </summary>
    public int GetPunteggioMassimo() => variabili.punteggioMassimo;

    public float GetTempoLivello()
    {
        return variabili.tempoLivello;
    }

    /// <summary>
    /// Writes the level as the JSON of its fields, the form Resources loads it from.
    /// </summary>
    public void SalvaLivello(string percorso)
    {
        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(percorso)));
        System.IO.File.WriteAllText(percorso, JsonUtility.ToJson(this, true));
    }

    /// <summary>
    /// Reads the level file into this level and returns it.
    /// </summary>
    public Livello CaricaLivello(string percorso)
    {
        JsonUtility.FromJsonOverwrite(System.IO.File.ReadAllText(percorso), this);
        return this;
    }

    public void CancellaLivello(string percorso)
    {
        System.IO.File.Delete(percorso);
    }

    /// <summary>
    /// Writes the new maximum score into the level file, leaving the rest of the file as it is. The editor
    /// passes modalitaRaceStretta false, and nothing here reads it.
    /// </summary>
    public void CambiaPunteggioMassimo(string percorso, bool modalitaRaceStretta, float punteggioMassimo)
    {
        CaricaLivello(percorso);
        variabili.punteggioMassimo = Mathf.RoundToInt(punteggioMassimo);
        SalvaLivello(percorso);
    }
}
