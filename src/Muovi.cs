/*
 * Moves its own transform in a looping or one-shot animation and drives a list of EventoAnimazione
 * alongside it. The movement either adds vettoreMovimento each frame or interpolates between two
 * positions, using anchoredPosition when a RectTransform is present, and is shaped by curva. A
 * shared normalized time, tempo, grows by deltaTime * velocita. Update loops it while isPlaying,
 * and otherwise runs one pass until animazioneOneShotConclusa is set. PlayOneShot runs its own
 * pass in a coroutine. Each step moves events by state: DORMIENTE to Inizializza, INIZIALIZZATO to
 * AnimazioneScattata, and TERMINATO or INCOMPLETO to OnEventoTerminato.
 */
using System;
using System.Collections;
using UnityEngine;

public class Muovi : MonoBehaviour
{
	public enum TipoMovimento
	{
		Vector3,
		Transform
	}
	
	[Tooltip("Fa' scattare l'animazione non appena il gameObject è attivo")]
	public bool isPlaying;
	[Tooltip("Imposta il tipo di movimento che questo gameObject deve compiere")]
	[Space(10)]
	public TipoMovimento tipoMovimento = TipoMovimento.Vector3;
	[Tooltip("Imposta se il movimento è locale o globale")]
	[EnableIf(nameof(tipoMovimento), TipoMovimento.Vector3)]
	public bool isLocale;
	[Tooltip("Imposta il vettore di movimento di quanto devono spostarsi i pezzi")]
	[EnableIf(nameof(tipoMovimento), TipoMovimento.Vector3)]
	public Vector3 vettoreMovimento = new Vector3(0,0,1);
	[Tooltip("Imposta il transform in cui devono muoversi i pezzi partendo dall'attuale")]
	[EnableIf(nameof(tipoMovimento), TipoMovimento.Transform)]
	public Transform posizioneIniziale;
	[Tooltip("Imposta il transform in cui devono muoversi i pezzi finendo in questo")]
	[EnableIf(nameof(tipoMovimento), TipoMovimento.Transform)]
	public Transform posizioneFinale;
	[Tooltip("Imposta la velocità di movimento dei pezzi")]
	[Space(10)]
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

	float tempo=0;
	Transform trans;
	Vector3 posizioneInizialeVettore;
	Vector3 posizioneInizialeVettoreAnchored;
	Vector3 posizioneFinaleVettore;
	Vector3 posizioneFinaleVettoreAnchored;

	float t,tempoPausa,deltaTime, timerPausaTraAnimazioni;
	float valoreParametro;
	bool animazioneOneShotConclusa;

	float oldPercentualeProgresso;
	RectTransform rectTrans;
	bool hasRectTrans;

	bool IsMovimentoTransform()
	{
		return tipoMovimento == TipoMovimento.Transform;
	}
	
	void Start()
	{
		// Start can run before Unity has called Reset, or from OnValidate in the editor, so it
		// fills the trans and rectTrans caches itself first.
		if(trans == null) Reset();

		if(IsMovimentoTransform()){
			// With no start transform, a RectTransform object takes its current anchoredPosition
			// as the start and gets an empty GameObject as placeholder; a plain transform uses
			// itself, so the start is its current local position.
			if(posizioneIniziale == null){ 
				if(hasRectTrans) {
					posizioneIniziale = new GameObject().transform;
					posizioneInizialeVettoreAnchored = rectTrans.anchoredPosition;
				}else posizioneIniziale = trans;
			}
			posizioneInizialeVettore = posizioneIniziale.localPosition;

			// If both ends are left empty they resolve to the same transform, so start equals end
			// and the Lerp produces no motion.
			if(posizioneFinale == null) posizioneFinale = trans;
			posizioneFinaleVettore = posizioneFinale.localPosition;

			// Expects posizioneFinale to carry a RectTransform whenever this object has one;
			// otherwise GetComponent returns null and this line throws.
			if(hasRectTrans) posizioneFinaleVettoreAnchored = posizioneFinale.GetComponent<RectTransform>().anchoredPosition;
			trans.localPosition = posizioneInizialeVettore;
		}else trans.localPosition = Vector3.zero;

		percentualeProgresso = 0;

		// Events left INCOMPLETO by a previous run are closed before the first frame.
		for(int i=0;i<eventiAnimazione.Length;i++) {
			if(eventiAnimazione[i].stato == EventoAnimazione.Stato.INCOMPLETO) {
				eventiAnimazione[i].OnEventoTerminato();
			}
		}
	}

	/// <summary>
	/// Runs from the inspector "+" button; Array.Resize reallocates the array and the new last slot
	/// gets a fresh default event.
	/// </summary>
	void AggiungiEvento() {
		if(eventiAnimazione == null) eventiAnimazione = new EventoAnimazione[0];

		Array.Resize(ref eventiAnimazione, eventiAnimazione.Length+1);
		eventiAnimazione[eventiAnimazione.Length-1] = new EventoAnimazione();
	}

	//Update is called once per frame
	void Update()
	{
		deltaTime = (timeIndipendent)? Time.unscaledDeltaTime : Time.deltaTime;
		if(isPlaying)
		{
			if(IsMovimentoTransform()){
				// tempo is negative during the pause and above 1 during the offset tail, so it is
				// clamped for the curve; the pose holds at the start or the end in those
				// stretches.
				t = Mathf.Clamp01(tempo);
                if(hasRectTrans) rectTrans.anchoredPosition = Vector2.Lerp(posizioneInizialeVettoreAnchored, posizioneFinaleVettoreAnchored, curva.Evaluate(t));
				else trans.localPosition = Vector3.Lerp(posizioneInizialeVettore, posizioneFinaleVettore, curva.Evaluate(t));
			}
			else
			{
				// Displacement per frame is vector * curve(tempo) * deltaTime and is never reset
				// between cycles, so the object keeps travelling; with isLocale the vector is
				// first rotated by the transform's rotation.
				trans.localPosition += ((isLocale)? trans.TransformDirection(vettoreMovimento) : vettoreMovimento) * curva.Evaluate(Mathf.Clamp01(tempo)) * deltaTime;
			}

			// The expression reduces to |tempo - 1|: tempo 0.25 gives 0.75 and tempo 1.2 gives
			// 0.2. It is read before tempo advances.
			percentualeProgresso = Mathf.Min(tempo, tempo - 1) * Mathf.Sign(Mathf.Min(tempo, tempo - 1));

			tempo += deltaTime * velocita;
			// A cycle runs from offset - pause to 1 + offset, a span of 1 + pause in tempo units.
			// Pause is therefore scaled by velocita: pausa 0.5 at velocita 5 lasts 0.1 s.
			if(tempo >= 1 + offsetAnimazione)
			{
				// With velocita 0, tempo cannot move, so once it sits past the end the frame
				// returns early and the event loop is skipped.
				if(velocita == 0) return;
				
				tempo = 0 - pausaTraAnimazioni + offsetAnimazione;
				timerPausaTraAnimazioni = 0;

				//Quando il ciclo viene completato resetta gli eventi di animazione
				for (int i = 0; i < eventiAnimazione.Length; i++) if (eventiAnimazione[i].attivarePeriodicamente) eventiAnimazione[i].stato = EventoAnimazione.Stato.DORMIENTE;
			}

            for (int i=0; i< eventiAnimazione.Length;i++)
            {
				if (eventiAnimazione[i].tipoAnimazione != EventoAnimazione.TipoAnimazione.NIENTE)
				{
					tempoPausa = (eventiAnimazione[i].tempoIndipendente) ? Time.unscaledTime : Time.timeSinceLevelLoad;
					// InverseLerp clamps to [0,1] and gives 0 when deltaTime is 0. With deltaTime
					// 0.02, a tempo past the delay by 0.01 gives 0.5, and 0.02 or more gives 1.
					valoreParametro = Mathf.InverseLerp(0, deltaTime, tempo - eventiAnimazione[i].tempoRitardo);
					switch (eventiAnimazione[i].stato)
					{
						case EventoAnimazione.Stato.DORMIENTE:
							// An event is due while tempo - tempoRitardo is in [0,1): with
							// tempoRitardo 0.3 that covers tempo 0.3 up to but not including 1.3.
							if(tempo - eventiAnimazione[i].tempoRitardo >= 0 && tempo - eventiAnimazione[i].tempoRitardo < 1) {
								if(timeIndipendent) deltaTime = Time.unscaledDeltaTime; else deltaTime = Time.deltaTime;
								valoreParametro = Mathf.InverseLerp(0, deltaTime, tempo - eventiAnimazione[i].tempoRitardo);
								eventiAnimazione[i].Inizializza(tempoPausa, deltaTime);
							}
						break;
						case EventoAnimazione.Stato.INIZIALIZZATO:
							eventiAnimazione[i].AnimazioneScattata(tempoPausa, deltaTime, valoreParametro);
						break;
						case EventoAnimazione.Stato.TERMINATO:
							eventiAnimazione[i].OnEventoTerminato();
						break;
						case EventoAnimazione.Stato.INCOMPLETO:
						if(percentualeProgresso <= 99) eventiAnimazione[i].OnEventoTerminato();
						break;
					}
				}
			}
		}
		else if(!animazioneOneShotConclusa) {
			// Here the pause is counted in real seconds of deltaTime before tempo starts to grow.
			if (timerPausaTraAnimazioni >= pausaTraAnimazioni)
			{
				tempo += deltaTime * velocita;
				// tempo is pinned to 1 and the pass is marked done, so the branch stops running
				// until animazioneOneShotConclusa is cleared.
				if (tempo >= 1)
				{
					tempo = 1;
					timerPausaTraAnimazioni = 0;
					animazioneOneShotConclusa = true;
				}

				percentualeProgresso = Mathf.Min(tempo, tempo - 1) * Mathf.Sign(Mathf.Min(tempo, tempo - 1));
			}
			else
            {
				timerPausaTraAnimazioni += deltaTime;
			}
			
			for (int i = 0; i < eventiAnimazione.Length; i++)
			{
				if (eventiAnimazione[i].tipoAnimazione != EventoAnimazione.TipoAnimazione.NIENTE)
				{
					tempoPausa = (eventiAnimazione[i].tempoIndipendente) ? Time.unscaledTime : Time.timeSinceLevelLoad;
					valoreParametro = Mathf.InverseLerp(0, deltaTime, tempo - eventiAnimazione[i].tempoRitardo);
					switch (eventiAnimazione[i].stato)
					{
						case EventoAnimazione.Stato.DORMIENTE:
							if (tempo - eventiAnimazione[i].tempoRitardo >= 0 && tempo - eventiAnimazione[i].tempoRitardo < 1)
							{
								if (timeIndipendent) deltaTime = Time.unscaledDeltaTime; else deltaTime = Time.deltaTime;
								valoreParametro = Mathf.InverseLerp(0, deltaTime, tempo - eventiAnimazione[i].tempoRitardo);
								eventiAnimazione[i].Inizializza(tempoPausa, deltaTime);
							}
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
		}
	}

	/// <summary>
	/// Outside play mode it turns looping off and clears the done flag, so Update's one-shot branch
	/// runs once play starts; it does not start the coroutine.
	/// </summary>
	void BottonePlayOneShot() {
		inspector_bottone_PlayOneShot = true;
		if(!Application.isPlaying) { 
			isPlaying = false;
			animazioneOneShotConclusa = false;
		}
	}

	/// <summary>
	/// When isPlaying is true, Update's looping branch also advances tempo, so the coroutine and
	/// Update would both step the same field.
	/// </summary>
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

		// Order per frame: pose, events, progress, then tempo advances, then a yield. The loop
		// ends as soon as tempo reaches 1, so the last pose drawn uses a tempo below 1.
		while(tempo < 1) {
			deltaTime = (timeIndipendent)? Time.unscaledDeltaTime : Time.deltaTime;

			if(IsMovimentoTransform()){
				t = Mathf.Clamp01(tempo);
				if(hasRectTrans) rectTrans.anchoredPosition = Vector2.Lerp(posizioneInizialeVettoreAnchored, posizioneFinaleVettoreAnchored, curva.Evaluate(t));
				else trans.localPosition = Vector3.Lerp(posizioneInizialeVettore, posizioneFinaleVettore, curva.Evaluate(t));
			}
			else
			{
				trans.localPosition += ((isLocale)? trans.TransformDirection(vettoreMovimento) : vettoreMovimento) * curva.Evaluate(Mathf.Clamp01(tempo)) * deltaTime;
			}

			for (int i = 0; i < eventiAnimazione.Length; i++)
			{
				if (eventiAnimazione[i].tipoAnimazione != EventoAnimazione.TipoAnimazione.NIENTE)
				{
					tempoPausa = (eventiAnimazione[i].tempoIndipendente) ? Time.unscaledTime : Time.timeSinceLevelLoad;
					valoreParametro = Mathf.InverseLerp(0, deltaTime, tempo - eventiAnimazione[i].tempoRitardo);
					switch (eventiAnimazione[i].stato)
					{
						case EventoAnimazione.Stato.DORMIENTE:
							if (tempo - eventiAnimazione[i].tempoRitardo >= 0 && tempo - eventiAnimazione[i].tempoRitardo < 1)
							{
								if (timeIndipendent) deltaTime = Time.unscaledDeltaTime; else deltaTime = Time.deltaTime;
								valoreParametro = Mathf.InverseLerp(0, deltaTime, tempo - eventiAnimazione[i].tempoRitardo);
								eventiAnimazione[i].Inizializza(tempoPausa, deltaTime);
							}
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


			tempo += deltaTime * velocita;

            yield return null;
		}
	}

	public void SetIsPlaying(bool val) { isPlaying = val; }

	/// <summary>
	/// Unity calls this when the component is added or reset. TryGetComponent sets hasRectTrans,
	/// which switches both move paths to anchoredPosition.
	/// </summary>
	void Reset() {
		trans = transform;
		hasRectTrans = TryGetComponent(out rectTrans);
	}

	/// <summary>
	/// trans is not serialized, so after each reload of the script's state the first inspector
	/// change runs Start, which snaps the object to its start position in the editor too.
	/// </summary>
	void OnValidate() {
		if(trans == null) Start();
	}
}
