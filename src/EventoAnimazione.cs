using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Fires the event once the animation reaches the given progress fraction.
/// </summary>
[Serializable]
public class EventoAnimazione
{
	public float percentualeProgresso;

	public UnityEvent evento;

	/// <summary>
	/// Life of an event along the cycle of Muovi and Pendolo: waiting for its delay, started, fired,
	/// cut short.
	/// </summary>
	public enum Stato { DORMIENTE, INIZIALIZZATO, TERMINATO, INCOMPLETO }

	/// <summary>
	/// NIENTE leaves the event out; EVENTO fires it.
	/// </summary>
	public enum TipoAnimazione { NIENTE, EVENTO }

	public enum EventType { Message_SendMessageUpwards }

	public enum ReceiverEventType { Nothing }

	public TipoAnimazione tipoAnimazione = TipoAnimazione.EVENTO;
	[Tooltip("Tempo dell'animazione (da 0 a 1) a cui scatta l'evento")]
	public float tempoRitardo;
	public bool tempoIndipendente;
	[Tooltip("Torna in attesa a ogni ciclo dell'animazione")]
	public bool attivarePeriodicamente = true;
	[HideInInspector] public Stato stato;

	/// <summary>
	/// With animation set, the event also sends eventName (with paramName) up the hierarchy of the
	/// owner.
	/// </summary>
	public bool animation;
	public EventType type_Send;
	public ReceiverEventType type_Receive;
	public string eventName;
	public int paramName;

	[HideInInspector] public bool haGiaEseguito;
	[HideInInspector] public float valoreParametroEventoOneShot;
	[HideInInspector] public float percentualeProgressoEventoOneShot;

	public void Inizializza(float tempo, float deltaTime)
	{
		stato = Stato.INIZIALIZZATO;
	}

	/// <summary>
	/// The frame after its start the event fires; until then (a run stopped in between) it stays
	/// INCOMPLETO.
	/// </summary>
	public void AnimazioneScattata(float tempo, float deltaTime, float valoreParametro)
	{
		stato = Stato.INCOMPLETO;
		evento?.Invoke();
		stato = Stato.TERMINATO;
	}

	/// <summary>
	/// A fired or cut-short event rests as TERMINATO until its cycle puts it back to DORMIENTE.
	/// </summary>
	public void OnEventoTerminato()
	{
		stato = Stato.TERMINATO;
	}

	/// <summary>
	/// Rotazione and Scala: fires once when the progress reaches percentualeProgresso.
	/// </summary>
	public void EseguiEvento(float valore, float oldProgresso)
	{
		if (haGiaEseguito || valore < percentualeProgresso)
			return;

		haGiaEseguito = true;
		evento?.Invoke();
	}
}
