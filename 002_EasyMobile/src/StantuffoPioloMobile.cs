using UnityEngine;

public class StantuffoPioloMobile : MonoBehaviour
{
    public Scala scriptMovimentoPiolo;
    public Scala scriptMovimentoStantuffo;

    public void SetMovimento(bool valore) { scriptMovimentoPiolo.attivo = valore; scriptMovimentoStantuffo.attivo = valore; }

    /// <summary>
    /// The stantuffo moves half a cycle behind the piolo, so the two move opposite to each other.
    /// </summary>
    public void SetFase(float fasePiolo) { scriptMovimentoPiolo.fase = fasePiolo; scriptMovimentoStantuffo.fase = fasePiolo + 0.5f; }
}
