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
}
