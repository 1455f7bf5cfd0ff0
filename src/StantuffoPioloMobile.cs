using UnityEngine;

public class StantuffoPioloMobile : MonoBehaviour
{
    public Scala scriptMovimentoPiolo;
    public Scala scriptMovimentoStantuffo;

    /// <summary>
    /// Blocco (il pezzo che tiene il piolo) spostato da ModuloMobile sul lato giusto.
    /// </summary>
    public Transform blocco;

    [HideInInspector] public Piolo piolo;

    public void Inizializza(Piolo piolo) { this.piolo = piolo; }

    public void SetMovimento(bool valore) { scriptMovimentoPiolo.isPlaying = valore; scriptMovimentoStantuffo.isPlaying = valore; }

    /// <summary>
    /// Un piolo bloccato (preso dalla mano) ferma il movimento del piolo e dello stantuffo.
    /// </summary>
    public void Blocca(bool valore) { SetMovimento(!valore); }

    /// <summary>
    /// The stantuffo moves half a cycle behind the piolo, so the two move opposite to each other.
    /// </summary>
    public void SetFase(float fasePiolo) { scriptMovimentoPiolo.offsetAnimazione = fasePiolo; scriptMovimentoStantuffo.offsetAnimazione = fasePiolo + 0.5f; }
}
