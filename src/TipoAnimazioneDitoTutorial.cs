/// <summary>
/// Forma dell'icona del dito che faccio comparire anche a schermo durante il tutorial per
/// particolari azioni.
/// </summary>
public enum TipoAnimazioneDitoTutorial
{
    /// <summary>
    /// Tap is 0, so it is the default shape for unset fields.
    /// </summary>
    Tap, SwipeLeftRight, TapLeftRight, DontTap, TapLeft
}
