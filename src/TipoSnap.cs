/// <summary>
/// Enum che rappresenta la logica di uno snap regolare, Floor o Ceil, per i pioli.
/// </summary>
public enum TipoSnap
{
    /// <summary>
    /// Snap is 0, so an unset field uses the regular snap rather than Floor or Ceil.
    /// </summary>
    Snap, Floor, Ceil
}
