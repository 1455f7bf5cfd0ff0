using TMPro;
using UnityEngine;

/// <summary>
/// Holds the watch, fuse audio, explosives and seconds text; ticchettiEffettuati counts ticks
/// already performed.
/// </summary>
public class OrologioDaPolso : MonoBehaviour
{
	// Fields
	public GameObject orologio; // 0xC
	public AudioSource miccia; // 0x10
	public GameObject esplosiviOrologio; // 0x14
	public LanciaRazzi lanciaRazzi; // 0x18
	public SquashStretch dinamiteDestra; // 0x1C
	public SquashStretch dinamiteSinistra; // 0x20
	public TMP_Text scrittaSecondi; // 0x24
	private int ticchettiEffettuati; // 0x28
}
