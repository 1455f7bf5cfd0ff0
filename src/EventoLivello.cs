/*
 * Serializable level event: the name nomeEvento paired with a piolo number.
 */
using System;

[Serializable]
public class EventoLivello
{
	public int piolo;

	public string nomeEvento;
}
