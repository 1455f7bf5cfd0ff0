using UnityEngine;

/// <summary>
/// Dice in quale ambientazione si trova l'oggetto 3D che lo porta (per l'anteprima della traiettoria nell'editor).
/// </summary>
public class Ambientazione3D : MonoBehaviour
{
    public Ambientazione ambientazione;
}
