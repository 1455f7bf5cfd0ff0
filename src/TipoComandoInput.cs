/// <summary>
/// Enumeratore lettura input. Questo enum è inutile fintanto che è utilizzabile solo la modalità
/// touch, ma per farmi trovare pronto nel caso voglia rendere il gioco anche cross platform mi
/// creo quest'enum che permetta di leggere imput da tastiera e mouse oltre che dal touch.
/// </summary>
public enum TipoComandoInput
{
    /// <summary>
    /// Nessuno is 0, so an unset field means no input rather than a tap.
    /// </summary>
    Nessuno, Tap, Press, TapRight, TapLeft, LongPress, SwipeUp, SwipeDown, SwipeRight, SwipeLeft
}
