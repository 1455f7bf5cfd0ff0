/// <summary>
/// Stato della polaroid di condivisione: i menu di fine partita aspettano finché resta aperta.
/// </summary>
public enum actionPolaroid
{
    aperta, chiusa
}
