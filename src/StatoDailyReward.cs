/// <summary>
/// Enum che rappresenta lo stato di una singola Daily Reward.
/// </summary>
public enum StatoDailyReward
{
    /// <summary>
    /// DaFare is 0, so a new or unset reward reads as DaFare.
    /// </summary>
    DaFare, DaRitirareDiamante, Completata
}
