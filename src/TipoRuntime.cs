/// <summary>
/// When an inspector field is enabled: always, only while playing or only outside play mode.
/// </summary>
public enum TipoRuntime
{
    Sempre,
    PlayMode,
    EditMode
}
