using System;
using System.Collections.Generic;
using UnityEngine;

public class OggettoVolante : MonoBehaviour
{
	// Fields
	public bool isMenu; // 0xC
	public bool statico; // 0xD
	[HideInInspector]
	public Transform manoGiocatore; // 0x10
	/// <summary>
	/// Only editable when statico is false; the spawn and deactivation distances apply only when it
	/// is true.
	/// </summary>
	[EnableIf("statico", false)]
	public float frequenzaAggiornamentoControllo; // 0x14
	[EnableIf("statico", true)]
	[Tooltip("Distanza di spawn dell'oggetto")]
	public int distanzaSpawn; // 0x18
	[EnableIf("statico", true)]
	[Tooltip("distanza di disattivazione dell'oggetto")]
	public int distanzaDisattivazione; // 0x1C
	/// <summary>
	/// Each entry pairs one Ambientazione with the object shown for it; the active pair is cached
	/// below and is not serialized.
	/// </summary>
	public List<CoppiaAmbientazioneGameObject> listaOggettiSpawnati; // 0x20
	[ReadOnly]
	public bool inizializzato; // 0x24
	private float timerAggiornamento; // 0x28
	[NonSerialized]
	private CoppiaAmbientazioneGameObject ambientazioneAttiva; // 0x2C

	[Serializable]
	public class CoppiaAmbientazioneGameObject
	{
		// Fields
		public Ambientazione ambientazione; // 0x8
		public GameObject oggettoSpawnato; // 0xC
	}
}
