using UnityEngine;

/// <summary>
/// Documento dell'editor che fa da genitore ai pioli: i tipi scelti e i dati condivisi che Piolo.OnValidate copia.
/// </summary>
public class Documento : MonoBehaviour
{
	public int[] tipi;
	public int indice;
	public DatiPiolo dati;
}
