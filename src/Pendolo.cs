/*
 * Swings its own rotation on one euler axis from the starting angles to angolo and back within
 * each normalized cycle, shaped by curva. Time tempo grows by deltaTime * velocita and is mapped
 * through PingPong(tempo * 2, 1), so the peak comes at mid-cycle. Update loops while isPlaying,
 * restarting at offset minus pause, and otherwise runs a single pass after a pause. PlayOneShot
 * runs a pass in a coroutine. Each step also moves the EventoAnimazione list through its states.
 */
using System;
using System.Collections;
using UnityEngine;

public class Pendolo : MonoBehaviour
{
	[Tooltip("Fa' scattare l'animazione non appena il gameObject è attivo")]
	public bool isPlaying;
	[Tooltip("Imposta sull'asse in cui rotolare il pezzo")]
	[Space(10)]
	[SerializeField]
	Asse asseRotazione = Asse.X;
	[Tooltip("Imposta l'angolo di partenza")]
	public float angolo = 90;
	[Tooltip("Imposta la velocità dell'animazione")]
	public float velocita = 5;
	[Tooltip("Imposta se l'animazione prenda in considerazione o meno il timeScale")]
	public bool timeIndipendent;
	[Tooltip("Imposta la curva del movimento")]
	public AnimationCurve curva = new AnimationCurve(new Keyframe(0,0,0,2), new Keyframe(1,1,2,0));
	[Tooltip("Imposta la pausa in secondi tra un'animazione e l'altra")]
	public float pausaTraAnimazioni;
	[Tooltip("Imposta l'offset dell'animazione")]
	[Range(0, 1f)]
	public float offsetAnimazione;
	[ReadOnly]
	[RangeStackable(-1, 1)]
	public float percentualeProgresso = 0;

	// Inspector
	[Space(10)]
	[SerializeField]
	[EnableInPlayMode]
	[ButtonInspector(nameof(BottonePlayOneShot), "PlayOneShot", "Riproduci l'animazione una sola volta")]
	bool inspector_bottone_PlayOneShot;

	[Space(10)]
	[Header("Eventi Animazione")]
	[Reordable]
	public EventoAnimazione[] eventiAnimazione = new EventoAnimazione[0];

	[SerializeField] [ButtonInspector(nameof(AggiungiEvento), "+", "Aggiungi un nuovo evento nella lista delle animazioni")] bool inspector_bottone_54;

	/// <summary>
	/// Captured in world euler angles by Start; every pose is interpolated from these.
	/// </summary>
	Vector3 angoliIniziali;
	Transform trans;

	float tempo;
	float valoreParametro;

	float currentKeyframe;
	float oldPercentualeProgresso;
	float tempoNormalizzato;
	float deltaTime;
	float timerPausaTraAnimazioni;
	bool animazioneOneShotConclusa;

	void AggiungiEvento() {
		if(eventiAnimazione == null) eventiAnimazione = new EventoAnimazione[0];

		Array.Resize(ref eventiAnimazione, eventiAnimazione.Length+1);
		eventiAnimazione[eventiAnimazione.Length-1] = new EventoAnimazione();
	}

	// Start is called before the first frame update
	void Start()
	{
		// Start also runs from OnValidate in the editor, so the rest pose is whatever rotation the
		// object had at that moment.
		angoliIniziali = transform.eulerAngles;
		
		tempo = 0;
		for(int i=0;i<eventiAnimazione.Length;i++) {
			if(eventiAnimazione[i].stato == EventoAnimazione.Stato.INCOMPLETO) {
				eventiAnimazione[i].OnEventoTerminato();
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		deltaTime = (timeIndipendent) ? Time.unscaledDeltaTime : Time.deltaTime;

		if(isPlaying)
		{
			percentualeProgresso = Mathf.Min(tempo, tempo - 1) * Mathf.Sign(Mathf.Min(tempo, tempo - 1));

			// The cycle ends at 1 + offsetAnimazione and restarts at offset minus pause, as in Muovi.
			if (tempo >= 1 + offsetAnimazione && velocita != 0)
			{
				tempo = 0 - pausaTraAnimazioni + offsetAnimazione;
				timerPausaTraAnimazioni = 0;
				
				//Quando il ciclo viene completato resetta gli eventi di animazione
				for(int i=0;i<eventiAnimazione.Length;i++) if (eventiAnimazione[i].attivarePeriodicamente) eventiAnimazione[i].stato = EventoAnimazione.Stato.DORMIENTE;
			}

			// Recomputed after a possible restart; it equals |tempo - 1|.
			percentualeProgresso = Mathf.Min(tempo, tempo - 1) * Mathf.Sign(Mathf.Min(tempo, tempo - 1));

			// PingPong maps tempo 0, 0.25, 0.5, 0.75 and 1 to 0, 0.5, 1, 0.5 and 0, so the swing
			// returns to rest at the end of the cycle. Lerp works on raw euler numbers, so a start
			// x of 350 with angolo 10 passes through 180.
			tempoNormalizzato = Mathf.Clamp01(tempo);
			switch(asseRotazione)
			{
				case Asse.X: transform.eulerAngles = Vector3.Lerp(angoliIniziali, new Vector3(angolo, angoliIniziali.y, angoliIniziali.z), curva.Evaluate(Mathf.PingPong((tempoNormalizzato * 2), 1))); break;
				case Asse.Y: transform.eulerAngles = Vector3.Lerp(angoliIniziali, new Vector3(angoliIniziali.x, angolo, angoliIniziali.z), curva.Evaluate(Mathf.PingPong((tempoNormalizzato * 2), 1))); break;
				case Asse.Z: transform.eulerAngles = Vector3.Lerp(angoliIniziali, new Vector3(angoliIniziali.x, angoliIniziali.y, angolo), curva.Evaluate(Mathf.PingPong((tempoNormalizzato * 2), 1))); break;
			}

			// The pose above uses the tempo from before this step, and the events below see the
			// advanced value.
			tempo += deltaTime * velocita;

			for (int i = 0; i < eventiAnimazione.Length; i++)
			{
				if (eventiAnimazione[i].tipoAnimazione != EventoAnimazione.TipoAnimazione.NIENTE)
				{
					valoreParametro = Mathf.InverseLerp(0, deltaTime, tempo - eventiAnimazione[i].tempoRitardo);
					if(eventiAnimazione[i].stato == EventoAnimazione.Stato.DORMIENTE) {
						if (tempo - eventiAnimazione[i].tempoRitardo >= 0 && tempo - eventiAnimazione[i].tempoRitardo < 1)
						{
							if (timeIndipendent) deltaTime = Time.unscaledDeltaTime; else deltaTime = Time.deltaTime;
							valoreParametro = Mathf.InverseLerp(0, deltaTime, tempo - eventiAnimazione[i].tempoRitardo);
							// Time.time is passed here, so the event's tempoIndipendente flag is
							// not consulted in this loop.
							eventiAnimazione[i].Inizializza(Time.time, deltaTime);
						}
					}

					// Checked after the DORMIENTE block, so if Inizializza sets INIZIALIZZATO,
					// AnimazioneScattata runs in the same frame; INCOMPLETO is not handled in
					// Update.
					if(eventiAnimazione[i].stato == EventoAnimazione.Stato.INIZIALIZZATO) eventiAnimazione[i].AnimazioneScattata(Time.time, deltaTime, valoreParametro);
					else if(eventiAnimazione[i].stato == EventoAnimazione.Stato.TERMINATO) eventiAnimazione[i].OnEventoTerminato();
				}
			}
		}
		else if(!animazioneOneShotConclusa) {
			if (timerPausaTraAnimazioni >= pausaTraAnimazioni)
            {
				// One swing, as in Muovi: it ends clamped at 1 so the pose and the events see the end.
				if (tempo >= 1)
				{
					tempo = 1;
					timerPausaTraAnimazioni = 0;
					animazioneOneShotConclusa = true;
				}

				// The clamp comes before the pose, so the final frame draws tempo 1, which maps
				// through PingPong to the rest angles.
				percentualeProgresso = Mathf.Min(tempo, tempo - 1) * Mathf.Sign(Mathf.Min(tempo, tempo - 1));

				tempoNormalizzato = Mathf.Clamp01(tempo);
				switch (asseRotazione)
				{
					case Asse.X: transform.eulerAngles = Vector3.Lerp(angoliIniziali, new Vector3(angolo, angoliIniziali.y, angoliIniziali.z), curva.Evaluate(Mathf.PingPong((tempoNormalizzato * 2), 1))); break;
					case Asse.Y: transform.eulerAngles = Vector3.Lerp(angoliIniziali, new Vector3(angoliIniziali.x, angolo, angoliIniziali.z), curva.Evaluate(Mathf.PingPong((tempoNormalizzato * 2), 1))); break;
					case Asse.Z: transform.eulerAngles = Vector3.Lerp(angoliIniziali, new Vector3(angoliIniziali.x, angoliIniziali.y, angolo), curva.Evaluate(Mathf.PingPong((tempoNormalizzato * 2), 1))); break;
				}

				// tempo keeps growing past 1 after the done flag is set, but this branch no longer
				// runs.
				tempo += deltaTime * velocita;

				for (int i = 0; i < eventiAnimazione.Length; i++)
				{
					if (eventiAnimazione[i].tipoAnimazione != EventoAnimazione.TipoAnimazione.NIENTE)
					{
						valoreParametro = Mathf.InverseLerp(0, deltaTime, tempo - eventiAnimazione[i].tempoRitardo);
						if(eventiAnimazione[i].stato == EventoAnimazione.Stato.DORMIENTE) {
							if (tempo - eventiAnimazione[i].tempoRitardo >= 0 && tempo - eventiAnimazione[i].tempoRitardo < 1)
							{
								if (timeIndipendent) deltaTime = Time.unscaledDeltaTime; else deltaTime = Time.deltaTime;
								valoreParametro = Mathf.InverseLerp(0, deltaTime, tempo - eventiAnimazione[i].tempoRitardo);
								eventiAnimazione[i].Inizializza(Time.time, deltaTime);
							}
						}

						if(eventiAnimazione[i].stato == EventoAnimazione.Stato.INIZIALIZZATO) eventiAnimazione[i].AnimazioneScattata(Time.time, deltaTime, valoreParametro);
						else if(eventiAnimazione[i].stato == EventoAnimazione.Stato.TERMINATO) eventiAnimazione[i].OnEventoTerminato();
					}
				}
			}
			else
			{
				// Pause counted in real seconds here, not in tempo units as in the looping branch.
				timerPausaTraAnimazioni += deltaTime;
			}
		}
	}

	public void SetIsPlaying(bool val) { isPlaying = val; }

	public void ToggleOnOff() { isPlaying = !isPlaying; }

	/// <summary>
	/// In play mode it stops the loop and starts the coroutine; outside play mode it only sets the
	/// flag.
	/// </summary>
	void BottonePlayOneShot() {
		inspector_bottone_PlayOneShot = true;
		if(Application.isPlaying) {
			isPlaying = false;
			PlayOneShot();
		}
	}

	public void PlayOneShot()
	{
		for (int i = 0; i < eventiAnimazione.Length; i++) eventiAnimazione[i].stato = EventoAnimazione.Stato.DORMIENTE;
		StartCoroutine(PlayOneShotCoroutine());
	}

	IEnumerator PlayOneShotCoroutine() {
		timerPausaTraAnimazioni = 0;
		percentualeProgresso = 0;
		tempo = 0f;
		for(int i=0;i<eventiAnimazione.Length;i++) eventiAnimazione[i].stato = EventoAnimazione.Stato.DORMIENTE;

		animazioneOneShotConclusa = false;

		// The pose is computed before tempo advances, so the loop exits without drawing tempo 1.
		while(tempo < 1) {
			deltaTime = (timeIndipendent) ? Time.unscaledDeltaTime : Time.deltaTime;

			tempoNormalizzato = Mathf.Clamp01(tempo);
			switch(asseRotazione)
			{
				case Asse.X: transform.eulerAngles = Vector3.Lerp(angoliIniziali, new Vector3(angolo, angoliIniziali.y, angoliIniziali.z), curva.Evaluate(Mathf.PingPong((tempoNormalizzato * 2), 1))); break;
				case Asse.Y: transform.eulerAngles = Vector3.Lerp(angoliIniziali, new Vector3(angoliIniziali.x, angolo, angoliIniziali.z), curva.Evaluate(Mathf.PingPong((tempoNormalizzato * 2), 1))); break;
				case Asse.Z: transform.eulerAngles = Vector3.Lerp(angoliIniziali, new Vector3(angoliIniziali.x, angoliIniziali.y, angolo), curva.Evaluate(Mathf.PingPong((tempoNormalizzato * 2), 1))); break;
			}

			tempo += deltaTime * velocita;

			for (int i = 0; i < eventiAnimazione.Length; i++)
			{
				if (eventiAnimazione[i].tipoAnimazione != EventoAnimazione.TipoAnimazione.NIENTE)
				{
					// Unlike Update, this loop picks unscaled or level time per event and handles
					// INCOMPLETO.
					float tempoPausa = (eventiAnimazione[i].tempoIndipendente) ? Time.unscaledTime : Time.timeSinceLevelLoad;
					valoreParametro = Mathf.InverseLerp(0, deltaTime, tempo - eventiAnimazione[i].tempoRitardo);
					switch (eventiAnimazione[i].stato)
					{
						case EventoAnimazione.Stato.DORMIENTE:
							if (tempo - eventiAnimazione[i].tempoRitardo >= 0 && tempo - eventiAnimazione[i].tempoRitardo < 1) eventiAnimazione[i].Inizializza(tempoPausa, deltaTime);
							break;
						case EventoAnimazione.Stato.INIZIALIZZATO:
							eventiAnimazione[i].AnimazioneScattata(tempoPausa, deltaTime, valoreParametro);
							break;
						case EventoAnimazione.Stato.TERMINATO:
							eventiAnimazione[i].OnEventoTerminato();
							break;
						case EventoAnimazione.Stato.INCOMPLETO:
							if (percentualeProgresso <= 99) eventiAnimazione[i].OnEventoTerminato();
							break;
					}
				}
			}
			percentualeProgresso = Mathf.Min(tempo, tempo - 1) * Mathf.Sign(Mathf.Min(tempo, tempo - 1));

			yield return null;
		}
	}

	/// <summary>
	/// In this class trans is read only by the null check in OnValidate.
	/// </summary>
	void Reset() {
		trans = transform;
	}

	/// <summary>
	/// Start never sets trans, so until Reset has run, every inspector change re-captures
	/// angoliIniziali.
	/// </summary>
	void OnValidate() {
		if(trans == null) Start();
	}
}
