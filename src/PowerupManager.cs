using UnityEngine;

/// <summary>
/// Conta gli usi dei powerup e gli scambi di mano che escono dal checkpoint durante il livello.
/// </summary>
public class PowerupManager : SingletonIstanziabile<PowerupManager>
{
    public Giocatore giocatore;

    [ReadOnly] public int usiPowerup;
    [ReadOnly] public int scambiUsciteDaCheckpoint;
    [ReadOnly] public bool scambioUscitaInCorso;

    /// <summary>
    /// Uno scambio di mani che lascia il checkpoint: contato una volta finché non viene fermato.
    /// </summary>
    public void ScambioUsciteDaCheckpoint()
    {
        if (scambioUscitaInCorso) return;

        scambioUscitaInCorso = true;
        scambiUsciteDaCheckpoint++;
    }

    public void StopScambioUsciteDaCheckpoint()
    {
        scambioUscitaInCorso = false;
    }

    public void UsoPowerup()
    {
        usiPowerup++;
    }
}
