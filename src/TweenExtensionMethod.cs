using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Material, renderer and transform helpers that Tween uses on its targets.
/// </summary>
public static class TweenExtensionMethod
{
    /// <summary>
    /// Tweens registered on each transform whose children they also animate.
    /// </summary>
    static readonly Dictionary<Transform, List<Tween>> tweenSuiTransform = new Dictionary<Transform, List<Tween>>();

    /// <summary>
    /// Per-object copies of the material, so a tween never changes the shared asset; none when there is
    /// no material.
    /// </summary>
    public static Material[] CreaMaterialiSePresenti(this Material materiale)
    {
        return materiale != null ? new Material[] { new Material(materiale) } : new Material[0];
    }

    /// <summary>
    /// The per-object materials of each renderer, in the order of the array.
    /// </summary>
    public static Material[][] CreaEListaDeiMaterialiSulRenderer(this Renderer[] renderers)
    {
        return renderers.Select(renderer => renderer.materials).ToArray();
    }

    /// <summary>
    /// Switches the material's surface type (the "_Surface" property of the pipeline's shaders).
    /// </summary>
    public static void ExtCambiaModalitaRendering(this Material materiale, ModalitaRendering modalitaRendering)
    {
        materiale.SetFloat("_Surface", modalitaRendering == ModalitaRendering.Transparente ? 1f : 0f);
    }

    public static void AggiungiTween(this Transform transform, Tween tween)
    {
        if (!tweenSuiTransform.TryGetValue(transform, out List<Tween> lista))
            tweenSuiTransform[transform] = lista = new List<Tween>();

        if (!lista.Contains(tween))
            lista.Add(tween);
    }

    /// <summary>
    /// Drops the tween from the transform's list; the tween itself keeps running.
    /// </summary>
    public static void RimuoviTweenSensaCancellarlo(this Transform transform, Tween tween)
    {
        if (tweenSuiTransform.TryGetValue(transform, out List<Tween> lista) && lista.Remove(tween) && lista.Count == 0)
            tweenSuiTransform.Remove(transform);
    }
}
