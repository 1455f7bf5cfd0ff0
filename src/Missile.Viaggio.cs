using UnityEngine;

public partial class Missile : MonoBehaviour
{
	[Header("Impostazioni Viaggio")]
	public float durataViaggio = 1f;
	public float tempoMinimo = 0f;
	public float tempoMassimo = 10f;
	public float velocita = 1f;

	/// <summary>
	/// True once the missile has exploded on its target.
	/// </summary>
	[ReadOnly]
	public bool colpoEffettuato;

	/// <summary>
	/// Angoli di Eulero che girano l'asse destro del missile lungo la direzione data, nel piano del gioco.
	/// </summary>
	private Vector3 AngoliDaDirezione(Vector3 direzione)
	{
		return new Vector3(0f, 0f, Mathf.Atan2(direzione.y, direzione.x) * Mathf.Rad2Deg);
	}
}
