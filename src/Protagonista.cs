using UnityEngine;

/// <summary>
/// A protagonist of the scene: its index names the sphere child that GestoreMateriali paints.
/// </summary>
public class Protagonista : MonoBehaviour
{
    public int Indice;
}
