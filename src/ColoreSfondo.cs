/// <summary>
/// Background colours for Colorato's fondo. nessuno leaves the background as it is.
/// </summary>
public enum ColoreSfondo
{
    nessuno,
    blu,
    rosso,
    verde,
    arancione
}
