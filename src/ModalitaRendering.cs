/// <summary>
/// Enum che rappresenta la modalità di rendering di un materiale (le trasparenze richiedono la modalità trasparente).
/// </summary>
public enum ModalitaRendering
{
    Transparente
}
