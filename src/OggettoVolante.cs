using System;
using System.Collections.Generic;
using UnityEngine;

public class OggettoVolante : MonoBehaviour
{
	public bool isMenu;
	public bool statico;
	[HideInInspector]
	public Transform manoGiocatore;
	/// <summary>
	/// Only editable when statico is false; the spawn and deactivation distances apply only when it
	/// is true.
	/// </summary>
	[EnableIf("statico", false)]
	public float frequenzaAggiornamentoControllo;
	[EnableIf("statico", true)]
	[Tooltip("Distanza di spawn dell'oggetto")]
	public int distanzaSpawn;
	[EnableIf("statico", true)]
	[Tooltip("distanza di disattivazione dell'oggetto")]
	public int distanzaDisattivazione;
	/// <summary>
	/// Each entry pairs one Ambientazione with the object shown for it; the active pair is cached
	/// below and is not serialized.
	/// </summary>
	public List<CoppiaAmbientazioneGameObject> listaOggettiSpawnati;
	[ReadOnly]
	public bool inizializzato;
	private float timerAggiornamento;
	[NonSerialized]
	private CoppiaAmbientazioneGameObject ambientazioneAttiva;

	private void Start()
	{
		Inizializza();
	}

	/// <summary>
	/// Shows the object paired with the active setting (the story menu's card in focus, or the level's) and
	/// hides the others; a static object stays hidden until the player's hand comes near.
	/// </summary>
	private void Inizializza()
	{
		Ambientazione ambientazione = isMenu ? Controller.Instance.listaLivelli[FindObjectOfType<MenuStory>().carosello.numeroInFocus].ambientazione : FindObjectOfType<ControllerLivello>().ambientazioneDaUsare;
		ambientazioneAttiva = listaOggettiSpawnati.Find(coppia => coppia.ambientazione == ambientazione);
		foreach (CoppiaAmbientazioneGameObject coppia in listaOggettiSpawnati)
			coppia.oggettoSpawnato.SetActive(coppia == ambientazioneAttiva && !statico);
		timerAggiornamento = 0f;
		inizializzato = true;
	}

	private void Update()
	{
		if (!inizializzato || ambientazioneAttiva == null && statico)
			return;
		if (!statico)
		{
			// The active setting is checked again every frequenzaAggiornamentoControllo seconds.
			timerAggiornamento += Time.deltaTime;
			if (timerAggiornamento >= frequenzaAggiornamentoControllo)
				Inizializza();
			return;
		}
		// Spawned once the hand comes within distanzaSpawn, deactivated once it is farther than distanzaDisattivazione.
		float distanza = Vector3.Distance(manoGiocatore.position, transform.position);
		if (distanza <= distanzaSpawn)
			ambientazioneAttiva.oggettoSpawnato.SetActive(true);
		else if (distanza > distanzaDisattivazione)
			ambientazioneAttiva.oggettoSpawnato.SetActive(false);
	}

	/// <summary>
	/// The last story card was pressed: the setting is checked at once, not at the next update.
	/// </summary>
	public void ControllaFineLivelliStory()
	{
		Inizializza();
	}

	[Serializable]
	public class CoppiaAmbientazioneGameObject
	{
		public Ambientazione ambientazione;
		public GameObject oggettoSpawnato;
	}
}
