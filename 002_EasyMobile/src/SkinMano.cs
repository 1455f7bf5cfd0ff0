using UnityEngine;

/// <summary>
/// There are no Unity callbacks here; both fields come from the inspector, and when unset they are
/// Normale and null.
/// </summary>
public class SkinMano : MonoBehaviour
{
    //-------------------------------------------------------------------------------
    //INSPECTOR--------------------------------------------------------------------
    //DA INSERIRE SERIALIZZATI SU INSPECTOR UNITY-----------------------------------

    public Skin skin;

    public SkinnedMeshRenderer meshRenderer;

    //-------------------------------------------------------------------------------
    //-------------------------------------------------------------------------------

}
