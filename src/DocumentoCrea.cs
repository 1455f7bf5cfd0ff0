using UnityEngine;

/// <summary>
/// Documento dell'editor per creare pioli: i dati che Piolo.OnValidate copia nei pioli figli.
/// </summary>
public class DocumentoCrea : MonoBehaviour
{
	public DatiPiolo dati;
}
