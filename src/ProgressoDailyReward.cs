/*
 * Holds daily-reward progress, with one state for each of the three modes plus day and value
 * counters, in a serializable class.
 */
using UnityEngine;

[System.Serializable]
public class ProgressoDailyReward
{
    public int oggi;
    public int ieri;
    public StatoDailyReward story;
    public StatoDailyReward arcade;
    public StatoDailyReward race;
    public int valoreStory;
    public int valoreArcade;

    /// <summary>
    /// Resets all three modes to the enum's zero value.
    /// </summary>
    public void AzzeraObiettivi()
    {
        story = 0;
        arcade = 0;
        race = 0;
    }

    /// <summary>
    /// Counts the modes marked Completata, from 0 to 3.
    /// </summary>
    public int PrendiDailyRewardCompletate()
    {
        return (story == StatoDailyReward.Completata ? 1 : 0) + (arcade == StatoDailyReward.Completata ? 1 : 0) + (race == StatoDailyReward.Completata ? 1 : 0);
    }
}
