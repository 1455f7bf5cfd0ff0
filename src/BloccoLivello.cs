/*
 * Serializable pair of indices marking where a level block starts and ends.
 */
using System;

[Serializable]
public class BloccoLivello
{
	public int indiceIniziale;

	public int indiceFinale;
}
