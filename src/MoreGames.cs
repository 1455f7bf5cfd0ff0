/*
 * Builds a scrollable list of game cards from listaGiochi, plays an appear transition, then starts
 * the cards' videos and plays or pauses each one every frame depending on whether it sits between
 * two marker transforms. Start creates the cards and sizes the scroll content, and Comparso runs
 * when the transition ends to start the videos. The flags isComparendo and isDistruggendo keep
 * Update idle during the appear and disappear transitions. ChiudiMoreGames starts the disappear
 * transition once and then destroys the whole object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoreGames : MonoBehaviour
{
	[Header("Schede")]
	public float gapTraSchede;

	[Header("Game Window")]
	public GameObject prefabScheda;

	public Transform containerSchede;

	public RectTransform contenutoScrollRect;

	public Transform limiteVideoAlto;

	public Transform limiteVideoBasso;

	public Transizione transizione;

	[Header("Giochi")]
	public List<GiocoMoreGames> listaGiochi;

	private SchedaMoreGames[] listaSchede;

	private RectTransform coordinatePrefab;

	private bool isDistruggendo;

	private bool isComparendo;

	public void Start()
	{
		// Una scheda per gioco, una sotto l'altra a distanza gapTraSchede dalla posizione del prefab.
		coordinatePrefab = prefabScheda.GetComponent<RectTransform>();
		// The vertical step is the prefab's height plus the gap: a height of 200 with a gap of 20
		// gives 220, so card 2 sits 440 units below the prefab.
		float passo = coordinatePrefab.sizeDelta.y + gapTraSchede;
		listaSchede = new SchedaMoreGames[listaGiochi.Count];
		for (int i = 0; i < listaGiochi.Count; i++)
		{
			GameObject scheda = Instantiate(prefabScheda, containerSchede);
			// Each copy is activated explicitly, whatever the prefab's own active state.
			scheda.SetActive(true);
			scheda.GetComponent<RectTransform>().anchoredPosition = coordinatePrefab.anchoredPosition + Vector2.down * passo * i;
			listaSchede[i] = scheda.GetComponent<SchedaMoreGames>();
			listaSchede[i].Inizializza(listaGiochi[i]);
		}
		// Only the height changes, to step times card count, so scrolling can reach the last card.
		contenutoScrollRect.sizeDelta = new Vector2(contenutoScrollRect.sizeDelta.x, passo * listaGiochi.Count);

		// Set before Appari so Update skips the cards until Comparso clears it.
		isComparendo = true;
		transizione.Appari(Comparso);
	}

	public void Comparso()
	{
		isComparendo = false;
		for (int i = 0; i < listaSchede.Length; i++)
			listaSchede[i].InizializzaVideo();
	}

	/// <summary>
	/// Only the cards between limiteVideoAlto and limiteVideoBasso play their video.
	/// </summary>
	private void Update()
	{
		if (isComparendo || isDistruggendo)
			return;

		for (int i = 0; i < listaSchede.Length; i++)
		{
			float y = listaSchede[i].transform.position.y;
			bool visibile = y <= limiteVideoAlto.position.y && y >= limiteVideoBasso.position.y;
			if (visibile && !listaSchede[i].isPlaying)
				listaSchede[i].Riprendi();
			else if (!visibile && listaSchede[i].isPlaying)
				listaSchede[i].Pausa();
		}
	}

	public void ChiudiMoreGames()
	{
		// Stops repeated calls from starting a second transition or a second Destroy.
		if (isDistruggendo)
			return;
		isDistruggendo = true;
		transizione.Scompari(() => Destroy(gameObject));
	}

	/// <summary>
	/// Static, so callers can open the screen without holding a MoreGames reference.
	/// </summary>
	public static GameObject Istanzia()
	{
		return Instantiate(Resources.Load<GameObject>("MoreGames"));
	}

	public static bool IsAttivo()
	{
		// Searches the scene, so this also returns true while the disappear transition is still
		// running.
		return FindObjectOfType<MoreGames>() != null;
	}
}
