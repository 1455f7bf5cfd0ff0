/*
 * Asset pairing a leaderboard identifier with a translated name and description, an icon and the
 * icon's angle.
 */
using UnityEngine;

[CreateAssetMenu]
public class DatiLeaderboard : ScriptableObject
{
	public string idLeaderboard;

	public StringaTradotta nome;

	public StringaTradotta descrizione;

	public Sprite icona;

	public float angoloIcona;
}
