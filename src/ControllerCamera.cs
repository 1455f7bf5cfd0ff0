/*
 * Drives a camera that follows the player at a fixed offset, plays a scripted vertical pan,
 * rotates for death and rebirth with DOTween, shakes and shows teleport effects. Inizializza must
 * run before LateUpdate does any work. It records the player offset, the pivot's local position
 * and the starting rotation, which the pan, Muori and Rinasci later reuse. While the pan coroutine
 * runs, isInPanoramica keeps LateUpdate from overwriting the position the coroutine writes.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class ControllerCamera : MonoBehaviour
{
	// Public
	[Header("MOVIMENTO")]
	[Tooltip("Soglia distanza minima tra la posizione target e la posizione attuale")]
	public float sogliaDistanzaMinimaLerp;
	public float velocitaLerpMovimento;
	public bool lunghezzaFocale;
	public bool iniettaVelocita;
	[EnableIf("iniettaVelocita"), RangeStackable(1f, 90f)]
	public float velocitaNormalizzata;
	public float zoomDollyTelecamera;
	public float velocitaLerpDolly;
	public float lunghezzaFocaleVelocitaMinima;
	public float lunghezzaFocaleVelocitaMassima;
	public float velocitaLerpLunghezzaFocale;
	public Transform rotazioneVelocitaNormale;
	public Transform rotazioneVelocitaMassima;
	public Transform rotazioneSalto;
	public float velocitaLerpRotazione;
	public AnimationCurve curvaAnimazioneDefaultPanoramica;
	[Range(0, 2)] public float shakeMassimoCombo;
	[Header("RIFERIMENTI")]
	public Transform rotazioneMorte;
	public AnimationCurve curvaRotazioneMorte;
	public float tempoMorte;
	[Header("RIFERIMENTI")]
	public AnimationCurve curvaRotazioneRinascita;
	public float tempoRinascita;
	[Header("RIFERIMENTI")]
	public bool inclinazione;
	public float inclinazioneMassima;
	[Header("RIFERIMENTI")]
	public Giocatore giocatore;
	public Transform manoDestra;
	public Camera telecamera;
	public Transform roll;
	public Transform yaw;
	public Transform pitch;
	public Transform pernoTelecamera;
	public Shaker shaker;
	public Shaker shakerCombo;
	[Header("RIFERIMENTI VFX")]
	public ParticleSystem particelleBucoNero;
	public Transizione faderTeletrasporto;

	// Private
	private Vector3 offsetIniziale;
	private bool inizializzata;
	private Vector3 posizioneLocaleIniziale;
	private Quaternion rotazioneIniziale;
	private bool isInPanoramica;


	// Inizializza la telecamera
	private void Start()
	{
		Inizializza();
	}

	// Inizializza la telecamera
	public void Inizializza()
	{
		// The offset is captured once, and both following and the pan add it back, so calling
		// Inizializza again rebases the camera on its current placement.
		offsetIniziale = transform.position - giocatore.transform.position;
		posizioneLocaleIniziale = pernoTelecamera.localPosition;
		rotazioneIniziale = transform.rotation;
		inizializzata = true;
	}

	// Panoramica da metà a fine livello
	public void Panoramica(float coordinataIniziale, float tempo, AnimationCurve curvaAnimazione = null, float delay = 0f, System.Action callbackPanoramicaCompletata = null)
	{
		StartCoroutine(PanoramicaCoroutine(coordinataIniziale, tempo, curvaAnimazione, delay, callbackPanoramicaCompletata));
	}
	/// <summary>
	/// Interpolates only along world Y between the heights of the two reference transforms, so X
	/// and Z come from offsetIniziale alone. A coordinataIniziale of 0 starts at the normal-speed
	/// height, and 0.5 starts halfway.
	/// </summary>
	private IEnumerator PanoramicaCoroutine(float coordinataIniziale, float tempo, AnimationCurve curvaAnimazione = null, float delay = 0f, System.Action callbackPanoramicaCompletata = null)
	{
		yield return new WaitForSeconds(delay);

		curvaAnimazione = curvaAnimazione ?? curvaAnimazioneDefaultPanoramica;

		isInPanoramica = true;

		// The pan always ends at the top reference height, whatever the starting coordinate.
		float coordinataFinale = 1f;

		float timer = 0;

		// Time is added before dividing and the test is <=, so the curve can be sampled past 1.
		// With tempo 2 and steps of 0.5, the samples are 0.25, 0.5, 0.75, 1.0 and then 1.25.
		while (timer <= tempo)
		{
			timer += Time.deltaTime;

			float normalizzato = timer / tempo;

			Vector3 posizioneCameraNormalizzata =
			Vector3.Lerp(new Vector3(0f, rotazioneVelocitaNormale.position.y, 0f),
										new Vector3(0f, rotazioneVelocitaMassima.position.y, 0f),
										Mathf.Lerp(coordinataIniziale, coordinataFinale, curvaAnimazione.Evaluate(normalizzato)));

			transform.position = posizioneCameraNormalizzata + offsetIniziale;

			yield return null;
		}

		// Snaps to the top reference height the loop eased towards.
		transform.position = new Vector3(0f, rotazioneVelocitaMassima.position.y, 0f) + offsetIniziale;

		isInPanoramica = false;

		if (callbackPanoramicaCompletata != null)
			callbackPanoramicaCompletata();
	}

	// Update
	private void LateUpdate()
	{
		// Non procedere se non inizializzata
		if (!inizializzata) return;

		// Durante la panoramica la posizione la scrive la coroutine
		if (isInPanoramica) return;

		// Segue il giocatore con l'offset iniziale, solo oltre la soglia minima
		Vector3 destinazione = giocatore.posizioneAttuale + offsetIniziale;

		// The threshold skips tiny corrections near the target. Each frame moves a fraction of the
		// remaining gap: 5 × 0.02 = 0.1, or a tenth.
		if (Vector3.Distance(transform.position, destinazione) > sogliaDistanzaMinimaLerp)
			transform.position = Vector3.Lerp(transform.position, destinazione, velocitaLerpMovimento * Time.deltaTime);

		// Lo shake della combo cresce con la velocità del giocatore
		velocitaNormalizzata = Mathf.Clamp01(giocatore.velocita / giocatore.velocitaMassima);
	}

	// Scossa a ogni passo in rage mode e all'uscita da essa
	public void FXStep()
	{
		// The amplitude scales with the speed fraction that LateUpdate writes. A shakeMassimoCombo
		// of 2 at half speed gives 1.
		shakerCombo.OneShot(shakeMassimoCombo * velocitaNormalizzata);
	}

	// Morte
	public void Muori()
	{
		// Stops every coroutine on this component, including a running pan, before the death tween
		// starts.
		StopAllCoroutines();

		roll.localPosition = new Vector3(0f, -Physics.gravity.y, 0f);
		// Returns the pivot to the local position recorded by Inizializza.
		pernoTelecamera.localPosition = posizioneLocaleIniziale;

		transform.DOLocalRotate(rotazioneMorte.localEulerAngles, tempoMorte).SetEase(curvaRotazioneMorte);
	}

	// Rinascita
	public void Rinasci()
	{
		// Rotates back to the rotation stored by Inizializza. Roll is reset only when the tween
		// completes.
		transform.DOLocalRotate(rotazioneIniziale.eulerAngles, tempoRinascita).SetEase(curvaRotazioneRinascita).OnComplete(() =>
		{
			roll.localPosition = Vector3.zero;
		});
	}

	// Shake al morire
	public void Shake()
	{
		shaker.OneShot();
	}

	public void EntraTeletrasporto()
	{
		// The object is activated before Play so the particle system can emit.
		particelleBucoNero.gameObject.SetActive(true);
		particelleBucoNero.Play();

		faderTeletrasporto.Appari();
	}

	public void EsciTeletrasporto()
	{
		faderTeletrasporto.Scompari();
	}
}
