/*
 * Asset for a toast: translated text, icon, default orientation and sound.
 */
using UnityEngine;

[CreateAssetMenu]
public class DatiToast : ScriptableObject
{
	public StringaTradotta scritta;

	public Sprite icona;

	public TipoToast orientamentoDefault;

	public AudioClip suonoToast;
}
