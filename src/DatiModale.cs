/*
 * Asset holding a dialog's translated title, subtitle, yes and no labels, and the yes icon.
 */
using UnityEngine;

[CreateAssetMenu]
public class DatiModale : ScriptableObject
{
	public StringaTradotta titolo;

	public StringaTradotta sottotitolo;

	public StringaTradotta si;

	public StringaTradotta no;

	public Sprite iconaSi;
}
