using UnityEngine;

/// <summary>
/// Imposta una sola coordinata (mondo) di un transform, lasciando le altre com'erano.
/// </summary>
public static class CoordinateUtility
{
    public enum TipoCoordinata { X, Y }

    public static void ImpostaCoordinata(TipoCoordinata tipo, Transform transform, float valore)
    {
        Vector3 posizione = transform.position;

        if (tipo == TipoCoordinata.X)
            posizione.x = valore;
        else
            posizione.y = valore;

        transform.position = posizione;
    }
}
