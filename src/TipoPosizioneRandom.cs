/// <summary>
/// Enumeratore per i tipi di posizione possibili di un oggetto all'interno di un parallelepipedo,
/// all'interno di una sfera, o su una sfera.
/// </summary>
public enum TipoPosizioneRandom
{
    /// <summary>
    /// InsideBox is 0, so it is the default for unset fields.
    /// </summary>
    InsideBox, InsideSphere, OnSphere
}
