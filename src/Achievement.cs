using System;

/// <summary>
/// One achievement: the event it listens to, the value that completes it (exactly that value when
/// controllaUguaglianzaAlValore is set, else that value or more) and its id on the game service.
/// </summary>
[Serializable]
public class Achievement
{
    public string idAchievement;
    public EventoAchievement evento;
    public bool controllaUguaglianzaAlValore;
    public int valore;
}
