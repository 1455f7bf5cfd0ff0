/*
 * Asset describing a skin: translated name, rarity and a scale for the watch.
 */
using UnityEngine;

[CreateAssetMenu]
public class DatiSkin : ScriptableObject
{
	public Skin skin;

	public StringaTradotta nomeSkin;

	public Rarita rarita;

	public float scalaOrologio;
}
