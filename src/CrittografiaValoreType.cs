/// <summary>
/// Il tipo di valore che Analytics riceve.
/// </summary>
public enum CrittografiaValoreType
{
    Fattori, Operazione
}
