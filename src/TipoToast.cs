/// <summary>
/// Enumeratore che rappresenta la posizione sullo schermo di un toast.
/// </summary>
public enum TipoToast
{
    /// <summary>
    /// Alto is 0, so it is the default position for unset fields.
    /// </summary>
    Alto, Basso
}
