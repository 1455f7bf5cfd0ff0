using UnityEngine;

[CreateAssetMenu(fileName = "Livello", menuName = "Livelli/Livello")]
public class Livello : ScriptableObject
{
    public Ambientazione ambientazione = Ambientazione.Normale;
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
    /// Both getters read straight from variabili, so score and time are set per level there.
    /// </summary>
    public int GetPunteggioMassimo() => variabili.punteggioMassimo;

    public float GetTempoLivello()
    {
        return variabili.tempoLivello;
    }
}
