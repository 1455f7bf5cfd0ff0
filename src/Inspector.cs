using System;

/// <summary>
/// Aiuti per il codice dell'inspector.
/// </summary>
public static class Inspector
{
	/// <summary>
	/// Esegue l'azione solo se la condizione è vera.
	/// </summary>
	public static void Attivo(bool condizione, Action azione)
	{
		if (condizione)
			azione();
	}
}
