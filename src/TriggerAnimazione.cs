/// <summary>
/// Enum per nomi delle trigger animation. L'ordine con cui le metto è l'ordine logico, perchè
/// c'è un pezzo di codice dove vado a richiamare il trigger tramite questo numero. Quindi
/// attento a non mettere prima Salta, perchè cambia tutto.
/// </summary>
public enum TriggerAnimazione
{
    /// <summary>
    /// Triggers are used by number, so Salta must stay 0; only append new triggers.
    /// </summary>
    Salta, Idle, IdleNegozio, Share, Boss_Idle, Boss_Snap, Boss_Spara, Boss_Entra, Boss_Muori, Reset
}
