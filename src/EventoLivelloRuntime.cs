/// <summary>
/// Same fields as EventoLivello plus isConsumato, a flag for consumed events.
/// </summary>
public class EventoLivelloRuntime
{
	public bool isConsumato;

	public int piolo;

	public string nomeEvento;
}
