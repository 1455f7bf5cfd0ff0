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

    public Animator animatorMano;

    //Materiali della mano (slot 0 texture, slot 1 texture retro)
    public Material[] materialiMano;
    public Material manoBruciataMaterial;
    public Material manoElettrizzataMaterial;

    //Orologio che compare durante il flash del danno
    public GameObject orologioDanni;

    //Texture della skin
    public bool attivaTextureBascoSpark;
    public Texture texture;
    public Texture textureRetro;

    //-------------------------------------------------------------------------------
    //-------------------------------------------------------------------------------

}
