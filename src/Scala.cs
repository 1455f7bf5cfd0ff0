/*
 * Animates localScale along an AnimationCurve sampled at elapsed time times velocita plus an
 * offset. Assoluta interpolates from the starting scale to the starting scale multiplied by
 * scalaFinale; Relativa adds that product scaled by the curve. Update notifies each
 * EventoAnimazione, and when progress hits 1 a coroutine waits pausaTraAnimazioni and rewinds
 * time. With dontRunEveryFrame it updates only frequenzaAggiornamento times per second.
 * CalcolaScalaFinale has to run after Start captures the starting scale; ScalaOneShot calls it and
 * starts playback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Scala : MonoBehaviour
{
	public enum TipoScala
	{
		Assoluta,
		Relativa,
	}

    [Tooltip("Type False nell'inspector per settare il parametro via script")]
    public bool isPlaying;

	[Space, Tooltip("Scala dell'oggetto\nLa scala visualizzata è relativa alla scala iniziale dell'oggetto (es. scala 2 vuol dire raddoppio della scala attuale)\nScala da 0 a infinito")]
	public Vector3 scalaFinale;

    [Tooltip("Assoluta: imposta la scala\nRelativa: aggiunge la differenza di scala ( es.(1,1,1) + (1,1,1) = Raddoppio della scala = (2,2,2) ) )")]
	public TipoScala tipoScala;

	[Tooltip("Velocità al di pari di 1.0, se settato a 2.0 la distanza tra scala attuale e scala finale verrà percorsa in metà tempo")]
	public float velocita;

	[Tooltip("Time Time.timeScale indipendent")]
	public bool timeIndipendent;
	[Tooltip("Disattiva la scala ogni frame, utile quando vuoi settare la scala su action\nConseguenze:\n\t- Se TRUE e isPlaying è TRUE, la scala iniziale è Vector.zero fino al momento in cui non viene chiamata l'action\n\t- Se scalaFinale modificata durante l'esecuzione dell'animazione, OnValidate non funziona")]
	public bool dontRunEveryFrame;
	[Tooltip("Quante volte al secondo deve aggiornare la rotazione\nDi base si 50/sec"), EnableIf("dontRunEveryFrame")]
	public float frequenzaAggiornamento = 50;

	[Tooltip("Frequenza di aggiornamento della rotazione")]
	public AnimationCurve curva;

	[Tooltip("Tempo tra la fine di un animazione One Shot e l'inizio di un'altra")]
	public float pausaTraAnimazioni;

	[Tooltip("Valore dell'animazione a cui iniziare la curva\nMinimo 0.0\nMassimo 1.0"), Range(0.0f, 1.0f)]
	public float offsetAnimazione;


	[ReadOnly, RangeStackable(0.0f, 1.0f)]
	public float percentualeProgresso;


	[Space, SerializeField, EnableInPlayMode, ButtonInspector]
	private bool inspector_bottone_PlayOneShot;

	[Space, Header("Eventi durante l'esecuzione"), Reordable]
	public EventoAnimazione[] eventiAnimazione;

	[SerializeField, ButtonInspector]
	private bool inspector_bottone_54;

	//CACHING//
	private Transform trans;

	private Vector3 scalaIniziale;

	private float tempoPausa;
	private float currentKeyframe;
    private float oldKeyframe;

	private bool animazioneOneShotConclusa = false;

	private float oldPercentualeProgresso;

    //TIMER INTERNO//
    private float deltaTime;

    private float timerPausaTraAnimazioni;
	
	//VALORI INTERNI//
	private float valoreParametro;
	
	private Vector3 scalaFinaleCalcolata;

	private void Start()
	{
		trans = transform;
		scalaIniziale = trans.localScale;

		// With dontRunEveryFrame set, the computed target stays Vector3.zero until
		// CalcolaScalaFinale is called, for example through ScalaOneShot.
		if (!dontRunEveryFrame)
		{
			CalcolaScalaFinale();
		}
	}

	private void AggiungiEvento() { LorrariaFramework.AggiungiAllArray(ref eventiAnimazione, new EventoAnimazione()); }

	private float timerAggiornamento = 0.0f;

	private void Update()
	{
        deltaTime = timeIndipendent ? Time.unscaledDeltaTime : Time.deltaTime;

		if (isPlaying)
		{
			if (dontRunEveryFrame)
			{
				// Skipped frames still add deltaTime to tempoPausa, so the curve position keeps
				// pace with time and only the visible updates are thinned out.
				if (timerAggiornamento > 0.0f)
				{
					timerAggiornamento -= deltaTime;
					tempoPausa += deltaTime;
					return;
				}

				// A frequency of 50 gives a 0.02 second wait; a frequency of 0 yields an infinite
				// float, so no further update runs.
				timerAggiornamento = 1.0f / frequenzaAggiornamento;
			}

			// Here velocita scales time: with velocita 2 and offset 0, progress reaches 1 after
			// 0.5 seconds.
			valoreParametro = (tempoPausa * velocita) + offsetAnimazione;

			if (!animazioneOneShotConclusa)
			{
                for (int i = 0; i < eventiAnimazione.Length; i++)
					eventiAnimazione[i].EseguiEvento(valoreParametro, oldPercentualeProgresso);

				if (valoreParametro >= 1.0f)
				{
					animazioneOneShotConclusa = true;
					StartCoroutine(PlayOneShotCoroutine());
				}
			}

			float keyframeAggiornato = curva.Evaluate(valoreParametro);

			if (tipoScala == TipoScala.Assoluta)
			{
				// LerpUnclamped lets curve values above 1 or below 0 overshoot. A start of (2,2,2)
				// with scalaFinale (1.5,1.5,1.5) gives a target of (3,3,3), and curve value 0.5
				// gives (2.5,2.5,2.5).
				trans.localScale = Vector3.LerpUnclamped(scalaIniziale, scalaFinaleCalcolata, keyframeAggiornato);
			}
			else
			if (tipoScala == TipoScala.Relativa)
			{
				// The product is added to the start: a start of (1,1,1) with scalaFinale (1,1,1)
				// reaches (2,2,2) at curve value 1.
				trans.localScale = scalaIniziale + (scalaFinaleCalcolata * keyframeAggiornato);
			}

			oldKeyframe = currentKeyframe;
			currentKeyframe = keyframeAggiornato;

			oldPercentualeProgresso = percentualeProgresso;
			percentualeProgresso = valoreParametro;

            tempoPausa += deltaTime;
		}
    }

	private void BottonePlayOneShot() { PlayOneShot(); }

	public void PlayOneShot()
    {
        isPlaying = true;

		foreach (EventoAnimazione evento in eventiAnimazione)
		{
			evento.haGiaEseguito = false;
		}
	}

	private IEnumerator PlayOneShotCoroutine()
	{
		timerPausaTraAnimazioni = pausaTraAnimazioni;

		do
		{
			yield return null;
			timerPausaTraAnimazioni -= deltaTime;
		}
		while (timerPausaTraAnimazioni > 0.0f);

		animazioneOneShotConclusa = false;
		// Only time is rewound; the scale is rebuilt from scratch on each update, so no keyframe
		// reset is needed.
		tempoPausa = 0.0f;

		foreach (EventoAnimazione evento in eventiAnimazione)
		{
			evento.valoreParametroEventoOneShot = tempoPausa;
			evento.percentualeProgressoEventoOneShot = percentualeProgresso;

			evento.haGiaEseguito = false;
		}
	}

	public void SetIsPlaying(bool val) { isPlaying = val; }

	/// <summary>
	/// Reset to default values.
	/// </summary>
	private void Reset()
	{
		PlayOneShot();
	}

	private void OnValidate()
	{
		CalcolaScalaFinale();
	}

	public void CalcolaScalaFinale()
	{
		// Caching the transform here lets the method run from OnValidate before Start has
		// executed.
		if (trans == null) trans = transform;

		scalaFinaleCalcolata = Vector3.Scale(scalaIniziale, scalaFinale);
	}
}

public static class ScalaExtensionMethod
{
	public static void ScalaOneShot(this GameObject oggetto)
	{
		Scala scala = oggetto.GetComponent<Scala>();

		// Objects without a Scala component are left unchanged.
		if (scala != null)
		{
			scala.CalcolaScalaFinale();
			scala.PlayOneShot();
		}
	}
}
