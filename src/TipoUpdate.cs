/// <summary>
/// Enum che rappresenta i tipi di Update disponibili in un'animazione. 
/// Uno stesso frame può utilizzare più di un tipo di animazione.
/// </summary>
public enum TipoUpdate
{
     /// <summary>
     /// Nessuno is last, so unset fields default to Update rather than to no update.
     /// </summary>
     Update, LateUpdate, FixedUpdate, Nessuno
}
