/*
 * Rotates the object each frame in one of two modes: Lineare spins at a constant Euler rate, and
 * Curva turns by the change in an AnimationCurve sampled at elapsed time plus an offset. In Curva
 * mode Update passes progress to each EventoAnimazione. When progress reaches 1, a coroutine waits
 * pausaTraAnimazioni, rewinds time and re-arms the events. Start caches the transform and the axis
 * vector, which SetAsseRotazione also sets from the inspector.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rotazione : MonoBehaviour
{
	public enum TipoRotazione
	{
		Lineare,
		Curva,
	}

    [Tooltip("Type False nell'inspector per settare il parametro via script")]
    public bool isPlaying;

    [Space, Tooltip("Time Time.timeScale indipendent")]
    public bool timeIndipendent;

    [Space, Tooltip("Lineare: rotazione costante per tutta la durata dell'animazione | Curva: rotazione a seconda della curva")]
	public TipoRotazione tipoRotazione;

	[Space, EnableIf("IsRotazioneCurva"), Tooltip("Gradi di rotazione per secondo")]
	public float velocita;
	[SerializeField, EnableIf("IsRotazioneCurva"), Tooltip("Asse di rotazione"), OnValueChanged("SetAsseRotazione")]
	private Asse asseRotazione;
    [EnableIf("IsRotazioneCurva"), Tooltip("Curva della rotazione")]
    public AnimationCurve curva;
    [EnableIf("IsRotazioneCurva"), Tooltip("Tempo di pausa tra l'esecuzione delle animazioni")]
    public float pausaTraAnimazioni;
    [EnableIf("IsRotazioneCurva"), Tooltip("Valore dell'animazione a cui iniziare la curva\nMinimo 0.0\nMassimo 1.0")]
    [RangeStackable(0.0f, 1.0f)]
    public float offsetAnimazione;

    [EnableIf("IsRotazioneCurva"), Tooltip("Rotazione che viene raggiunta durante l'esecuzione dell'animazione")]
	public Vector3 rotazione;
	[EnableIf("IsRotazioneCurva"), Tooltip("Se impostato a TRUE, l'oggetto ruoterà a seconda del suo orientamento locale")]
	public Space coordinateLocali;

	[ReadOnly, RangeStackable(0.0f, 1.0f)]
	public float percentualeProgresso;

	[Space, SerializeField, EnableIf("IsRotazioneCurva"), ButtonInspector]
	private bool inspector_bottone_PlayOneShot;

	[Space, SerializeField, EnableIf("IsRotazioneCurva"), HeaderStackable("Eventi durante l'esecuzione")]
	private bool inspector_header_67;

	[SerializeField, EnableIf("IsRotazioneCurva"), HeaderStackable("Lista eventi")]
	private bool inspector_header_6s;

	[Reordable]
	public EventoAnimazione[] eventiAnimazione;

	[SerializeField, EnableIf("IsRotazioneCurva"), ButtonInspector]
	private bool inspector_bottone_54;

	//CACHING//
	private Transform trans;

	private float currentKeyframe;
    private float oldKeyframe;
    private Vector3 asse;

    //TIMER INTERNO//
    private float tempo;

    private float deltaTime;

	//VALORI INTERNI//
	private float valoreParametro;

	private float oldPercentualeProgresso;

	private bool animazioneOneShotConclusa = false;

	private float timerPausaTraAnimazioni;

	private bool IsRotazioneCurva() { return tipoRotazione == TipoRotazione.Curva; }

	private void AggiungiEvento() { LorrariaFramework.AggiungiAllArray(ref eventiAnimazione, new EventoAnimazione()); }

	private void Start()
	{
		trans = transform;

		if (tipoRotazione == TipoRotazione.Curva)
		{
			if (asseRotazione == Asse.X)
				asse = Vector3.right;
			else
			if (asseRotazione == Asse.Y)
				asse = Vector3.up;
			else
			if (asseRotazione == Asse.Z)
				asse = Vector3.forward;
		}
	}

	private void Update()
    {
        // This is read every frame even while not playing, because PlayOneShotCoroutine counts its
        // pause down with this field.
        deltaTime = timeIndipendent ? Time.unscaledDeltaTime : Time.deltaTime;

        if (isPlaying)
		{
			//Ruotazione lineare
			if (tipoRotazione == TipoRotazione.Lineare)
			{
				// rotazione is degrees per second on each Euler axis; at 60 fps (0, 90, 0) turns
				// about 1.5 degrees around Y per frame.
				trans.Rotate(rotazione * deltaTime);
			}
			//Fine ruotazione lineare

			//Ruotazione curva
			else
			if (tipoRotazione == TipoRotazione.Curva)
			{
				// Progress is not scaled by velocita here: with offset 0.25 the curve starts a
				// quarter of the way in and reaches 1 after 0.75 seconds.
				valoreParametro = tempo + offsetAnimazione;

				if (!animazioneOneShotConclusa)
				{
					// Each event receives this frame's progress together with the previous frame's
					// percentualeProgresso.
					for (int i = 0; i < eventiAnimazione.Length; i++)
						eventiAnimazione[i].EseguiEvento(valoreParametro, oldPercentualeProgresso);

					if (valoreParametro >= 1.0f)
					{
						// The flag keeps the coroutine from starting again on the following frames
						// while progress stays at or above 1.
						animazioneOneShotConclusa = true;
						StartCoroutine(PlayOneShotCoroutine());
					}
				}

				float keyframeAggiornato = curva.Evaluate(valoreParametro);

				// Only the change in curve value is applied, so the total turn is the curve's rise
				// times 360 times velocita; a curve from 0 to 1 with velocita 2 gives two full
				// turns.
				trans.Rotate(asse, (keyframeAggiornato - currentKeyframe) * 360 * velocita, coordinateLocali);

                oldKeyframe = currentKeyframe;
                currentKeyframe = keyframeAggiornato;

				oldPercentualeProgresso = percentualeProgresso;
				percentualeProgresso = valoreParametro;

                tempo += deltaTime;
                //Fine ruotazione curva
            }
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

		// The do-while waits at least one frame even with a zero pause, and deltaTime follows the
		// timeIndipendent choice made in Update.
		do
		{
			yield return null;
			timerPausaTraAnimazioni -= deltaTime;
		}
		while (timerPausaTraAnimazioni > 0.0f);

		animazioneOneShotConclusa = false;
		tempo = 0.0f;
		// Setting the last sample to the curve value at the offset avoids a jump, since the next
		// Update rotates only by the difference from this value.
		currentKeyframe = curva.Evaluate(offsetAnimazione);

		foreach (EventoAnimazione evento in eventiAnimazione)
		{
			evento.valoreParametroEventoOneShot = tempo;
			evento.percentualeProgressoEventoOneShot = percentualeProgresso;

			evento.haGiaEseguito = false;
		}
    }

	private void SetAsseRotazione(Asse asse)
    {
		// This builds the same unit vectors Start picks: X gives (1,0,0), Y gives (0,1,0) and Z
		// gives (0,0,1).
		this.asse = new Vector3(asse == Asse.X ? 1.0f : 0.0f, asse == Asse.Y ? 1.0f : 0.0f, asse == Asse.Z ? 1.0f : 0.0f);
    }

	public void SetIsPlaying(bool val) { isPlaying = val; }

	/// <summary>
	/// Se ho cambiato qualcosa da script che ha degli effetti collaterali sull'oggetto (es. l'asse di rotazione), chiama questa funzione
	/// </summary>
	public void Aggiorna()
	{
		SetAsseRotazione(asseRotazione);
	}

	/// <summary>
	/// Reset to default values.
	/// </summary>
	private void Reset()
	{
		PlayOneShot();
	}

	private void OnValidate()
	{
		SetAsseRotazione(asseRotazione);
	}
}
