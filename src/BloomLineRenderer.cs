/*
 * Drives a LineRenderer's width and colour gradient so a line can grow and fade in or out, pulse
 * its width, and preview its settings in the editor. ApplicaOpzioni turns the inspector values
 * into a gradient and a width, and records coloreIniziale and spessoreIniziale, which Appari and
 * Scompari put back outside play mode. In play mode Appari and Scompari run a 0-to-1 tween that
 * rewrites width and gradient on each step. When lampeggia is on, Update overrides the width every
 * frame with a cycling pulse. OnValidate reapplies the options after each inspector edit.
 */
using System;
using UnityEngine;

/// <summary>
/// Lets OnValidate and Update be called in the editor; Update only acts in play mode, so edit-time
/// changes come from ApplicaOpzioni.
/// </summary>
[ExecuteInEditMode]
public class BloomLineRenderer : MonoBehaviour
{
    public LineRenderer lineRenderer;

    /// <summary>
    /// In play mode, when set, ApplicaOpzioni leaves the renderer's gradient and width as they are.
    /// </summary>
    [Tooltip("Se attiva blocca le modifiche")]
    public bool bloccaModifiche;
    [Header("OPZIONI")]
    [Header("ALFA")]
    public bool nonCambiareAlfa;
    public float spessore = 1;
    public Color colore = Color.white;
    [Range(1, 400)]
    public float falloffAlfa = 1;

    [Header("LAMPEGGIA")]
    public bool lampeggia;
    public float spessoreMinimoLampeggia = 0.01f;
    public float spessoreMassimoLampeggia = 0.1f;
    public float velocitaLampeggia = 1;
    /// <summary>
    /// Maps the pulse phase (0 to 1) to a 0-to-1 blend between spessoreMinimoLampeggia and
    /// spessoreMassimoLampeggia; the default is a straight line.
    /// </summary>
    public AnimationCurve curvaLampeggia = AnimationCurve.Linear(0, 0, 1, 1);

    Tween tweenAppari;
    Tween tweenScompari;

#pragma warning disable 414
    [SerializeField]
    Color coloreIniziale;
    float spessoreIniziale;
#pragma warning restore 414

    #region INSPECTOR
    [ButtonInspector("AppariInspector", "Appari")]
    [SerializeField] bool inspector_bottone_17;

    [EnableIf("Application.isPlaying")]
    [ButtonInspector("ScompariInspector", "Scompari")]
    [SerializeField] bool inspector_bottone_32;

    [EnableIf("Application.isPlaying")]
    [ButtonInspector("ApplicaOpzioni", "Applica opzioni")]
    [SerializeField] bool inspector_bottone_33;
    void AppariInspector()
    {
        Appari();
    }
    void ScompariInspector()
    {
        Scompari();
    }
    #endregion

    /// <summary>
    /// Pulse phase, kept in [0, 1) by Update.
    /// </summary>
    float parametroLampeggia;

    public bool IsPlaying()
    {
        if (Application.isPlaying)
            return true;
        return false;
    }

    //Gestione Values
    public void ApplicaOpzioni()
    {
        if (nonCambiareAlfa)
        {
            coloreIniziale = colore;
        }
        else
        {
            coloreIniziale = new Color(this.colore.r, this.colore.g, this.colore.b, colore.a);
        }
        Gradient gradiente = lineRenderer.colorGradient;
        spessoreIniziale = spessore;


        // This local shadows the field: it holds the curve value of the current phase, or 0 when
        // pulsing is off.
        float parametroLampeggia = 0;
        if (lampeggia == true)
            parametroLampeggia = curvaLampeggia.Evaluate(this.parametroLampeggia);

        // Outside play mode the gradient is always rebuilt from coloreIniziale and assigned back,
        // so the line previews the inspector values.
        if (Application.isPlaying == false)
        {
            gradiente.alphaKeys = new GradientAlphaKey[]
            {
                new GradientAlphaKey(coloreIniziale.a, 0.0f),
                new GradientAlphaKey(coloreIniziale.a / 2, falloffAlfa)
            };
            gradiente.colorKeys = new GradientColorKey[]
            {
                new GradientColorKey(coloreIniziale, 0.0f),
                new GradientColorKey(coloreIniziale, 1.0f)
            };
            lineRenderer.colorGradient = gradiente;
            if (lampeggia == true)
            {
                // Width preview of the pulse, e.g. spessore 1, maximum 0.1 and curve value 0.5
                // give Lerp(1, 0.1, 0.5) = 0.55.
                lineRenderer.widthMultiplier = Mathf.Lerp(spessoreIniziale, spessoreMassimoLampeggia, parametroLampeggia);
            }
        }
        else
        {
            if (bloccaModifiche == false)
                lineRenderer.colorGradient = gradiente;
            // In play mode a pulsing line keeps the width that Update gives it, so the gradient
            // and width are rewritten only when lampeggia is off.
            if (lampeggia == false)
            {
                if (bloccaModifiche == false)
                {
                    gradiente.alphaKeys = new GradientAlphaKey[]
                    {
                        new GradientAlphaKey(coloreIniziale.a, 0.0f),
                        new GradientAlphaKey(coloreIniziale.a / 2, falloffAlfa)
                    };
                    gradiente.colorKeys = new GradientColorKey[]
                    {
                        new GradientColorKey(coloreIniziale, 0.0f),
                        new GradientColorKey(coloreIniziale, 1.0f)
                    };

                    lineRenderer.colorGradient = gradiente;
                    if (spessoreIniziale != lineRenderer.widthMultiplier)
                        lineRenderer.widthMultiplier = spessoreIniziale;
                }
            }
        }
    }

    void Update()
    {
        if (Application.isPlaying == true)
        {
            if (lampeggia == true)
            {
                // Advances the phase at velocitaLampeggia cycles per second; subtracting 1 instead
                // of resetting keeps the overshoot, e.g. 0.98 plus 0.05 wraps to 0.03.
                parametroLampeggia += Time.deltaTime * velocitaLampeggia;
                if (parametroLampeggia >= 1.0f)
                {
                    parametroLampeggia -= 1.0f;
                }
                float valoreCurvaLampeggia = curvaLampeggia.Evaluate(parametroLampeggia);
                // With the default linear curve, phase 0.5 gives 0.01 + (0.1 - 0.01) * 0.5 =
                // 0.055.
                lineRenderer.widthMultiplier = Mathf.Lerp(spessoreMinimoLampeggia, spessoreMassimoLampeggia, valoreCurvaLampeggia);
            }
        }
    }

    //Public methods
    public void Appari(float durata = 0.2f, Action callback = null)
    {
        if (Application.isPlaying)
        {
            // The tween value runs from 0 to 1 over durata; each step scales the width from 0 to
            // spessore and, unless nonCambiareAlfa, the alpha from 0 to colore.a, e.g. colore.a
            // 0.8 at value 0.5 gives a start alpha of 0.4 and an end key of 0.2.
            tweenAppari = LorrariaTween.Valore(gameObject, 0f, 1f, durata).SetOnUpdate((float valore) =>
            {
                lineRenderer.widthMultiplier = Mathf.Lerp(0, spessore, valore);

                Color coloreAppari = colore;
                if (nonCambiareAlfa == false)
                    coloreAppari.a = Mathf.Lerp(0, colore.a, valore);
                // The renderer's gradient is read, its keys are replaced, and it is assigned back
                // so the new keys take effect.
                Gradient gradiente = lineRenderer.colorGradient;

                gradiente.colorKeys = new GradientColorKey[]
                {
                    new GradientColorKey(coloreAppari, 0.0f),
                    new GradientColorKey(coloreAppari, 1.0f)
                };
                if (nonCambiareAlfa == false)
                {
                    gradiente.alphaKeys = new GradientAlphaKey[]
                    {
                        new GradientAlphaKey(coloreAppari.a, 0.0f),
                        new GradientAlphaKey(coloreAppari.a / 2, falloffAlfa)
                    };
                }
                lineRenderer.colorGradient = gradiente;
            }).SetOnComplete(() =>
            {
                // Sets the exact final width; any exception here is ignored so the callback still
                // runs.
                try
                {
                    lineRenderer.widthMultiplier = spessore;
                }
                catch (Exception)
                {

                }
                if (callback != null)
                    callback();
            });
        }
        else
        {
            // Outside play mode there is no tween: the captured width and colour are applied at
            // once, and the callback is not called.
            lineRenderer.widthMultiplier = spessoreIniziale;
            Gradient gradiente = lineRenderer.colorGradient;
            gradiente.colorKeys = new GradientColorKey[]
            {
                new GradientColorKey(coloreIniziale, 0.0f),
                new GradientColorKey(coloreIniziale, 1.0f)
            };
            lineRenderer.colorGradient = gradiente;
            if (lampeggia == true)
            {
                // Here the raw phase, not its curve value, is the blend toward
                // spessoreMassimoLampeggia.
                lineRenderer.widthMultiplier = Mathf.Lerp(spessoreIniziale, spessoreMassimoLampeggia, parametroLampeggia);
            }
        }
    }
    public void Scompari(float durata = 0.5f, Action callback = null)
    {
        if (Application.isPlaying)
        {
            // Mirror of Appari over a default 0.5 s: the width goes from spessore to 0 and the
            // alpha from colore.a to 0, ending at width 0.
            tweenScompari = LorrariaTween.Valore(gameObject, 0f, 1f, durata).SetOnUpdate((float valore) =>
            {
                lineRenderer.widthMultiplier = Mathf.Lerp(spessore, 0, valore);

                Color coloreScompari = colore;
                if (nonCambiareAlfa == false)
                    coloreScompari.a = Mathf.Lerp(colore.a, 0, valore);
                Gradient gradiente = lineRenderer.colorGradient;

                gradiente.colorKeys = new GradientColorKey[]
                {
                    new GradientColorKey(coloreScompari, 0.0f),
                    new GradientColorKey(coloreScompari, 1.0f)
                };
                if (nonCambiareAlfa == false)
                {
                    gradiente.alphaKeys = new GradientAlphaKey[]
                    {
                        new GradientAlphaKey(coloreScompari.a, 0.0f),
                        new GradientAlphaKey(coloreScompari.a / 2, falloffAlfa)
                    };
                }
                lineRenderer.colorGradient = gradiente;
            }).SetOnComplete(() =>
            {
                try
                {
                    lineRenderer.widthMultiplier = 0;
                }
                catch (Exception)
                {

                }
                if (callback != null)
                    callback();
            });
        }
        else
        {
            // Outside play mode Scompari does not hide the line; it restores the same captured
            // state as Appari.
            lineRenderer.widthMultiplier = spessoreIniziale;
            Gradient gradiente = lineRenderer.colorGradient;
            gradiente.colorKeys = new GradientColorKey[]
            {
                new GradientColorKey(coloreIniziale, 0.0f),
                new GradientColorKey(coloreIniziale, 1.0f)
            };
            lineRenderer.colorGradient = gradiente;
            if (lampeggia == true)
            {
                lineRenderer.widthMultiplier = Mathf.Lerp(spessoreIniziale, spessoreMassimoLampeggia, parametroLampeggia);
            }
        }
    }

    void OnValidate()
    {
        // Keeps spessoreIniziale and coloreIniziale current with every inspector edit made outside
        // play mode.
        if (Application.isPlaying == false)
            ApplicaOpzioni();
    }
    private void Reset()
    {
        lineRenderer = transform.GetComponent<LineRenderer>();
    }
}
