using System;
using UnityEngine;
using UnityEngine.UI;
using System.Reflection;
using System.Linq;

/// <summary>
/// One colour and alpha API over UI graphics, sprites, TextMesh and generic renderers, as the component
/// that transitions and tweens find on the object.
/// </summary>
[Serializable]
public class ElementoGrafico : MonoBehaviour
{
    /// <summary>
    /// The "no element" value that tweens compare against.
    /// </summary>
    public static readonly ElementoGrafico Null = null;

    [Serializable]
    public class Componenti
    {
        [ReadOnly] public CanvasGroup canvasGroup;
        [ReadOnly] public Graphic graphic;
        [ReadOnly] public SpriteRenderer spriteRenderer;
        [ReadOnly] public TextMesh textMesh;
        [ReadOnly] public Renderer renderer;

        public bool AlmenoUnComponenteOttenuto()
        {
            return (this.canvasGroup != null) || (this.graphic != null) || (this.spriteRenderer != null) || (this.textMesh != null) || (this.renderer != null);
        }

        /// <summary>
        /// Keeps at most the first two of the first four component kinds in field order and nulls
        /// the rest; renderer is never dropped.
        /// </summary>
        public void EliminaDoppioni()
        {
            int numeriComponenti = 0; int numeroLimite = 2;

            if(this.canvasGroup != null && numeriComponenti >= numeroLimite)
                this.canvasGroup = null;
            else
                numeriComponenti += this.canvasGroup != null ? 1 : 0;

            if (this.graphic != null && numeriComponenti >= numeroLimite)
                this.graphic = null;
            else
                numeriComponenti += this.graphic != null ? 1 : 0;

            if (this.spriteRenderer != null && numeriComponenti >= numeroLimite)
                this.spriteRenderer = null;
            else
                numeriComponenti += this.spriteRenderer != null ? 1 : 0;

            if (this.textMesh != null && numeriComponenti >= numeroLimite)
                this.textMesh = null;
            else
                numeriComponenti += this.textMesh != null ? 1 : 0;
        }
    }

 
    [ButtonInspector("AggiornaComponenti"), SerializeField] private bool inspector_bottone;
    public Componenti componenti = new Componenti();
    private int _numeroMaterialiApplicati;
    private bool sopprimiLog;

    public bool HasGameObject() { return this.gameObject != null; }

    public bool IsRenderer()
    {
        return this.componenti.renderer != null;
    }

    public int numeroMaterialiApplicati
    {
        get { return this._numeroMaterialiApplicati; }
    }

    public Color colore
    {
        get { return this.GetColore(); }
        set { this.SetColore(value);  }
    }

    public float alfa
    {
        get { return this.GetAlpha(); }
        set { this.SetAlpha(value);  }
    }

    public bool IsInizializzata { get { return this.componenti.AlmenoUnComponenteOttenuto(); } }

    /// <summary>
    ///  Calcola il numero dei materiali applicati all'oggetto (se il GameObject ha un Renderer).
    /// </summary>
    private void CalcolaMaterialiApplicati()
    {
        if (!this.IsRenderer()) return;

        // Reading Renderer.materials creates per-object material instances in Unity.
        this._numeroMaterialiApplicati = this.componenti.renderer.materials.Length;
    }

    /// <summary>
    /// Ottiene il colore dell'oggetto (se il GameObject ha un Renderer) con UI.Graphic o con Renderer.
    /// </summary>
    /// <param name="nomeProprietaColore">(in caso di Material personalizzato o da shader Unity) il nome della proprietà che contiene il colore. Per gli oggetti canvasGroup e graphic, questo parametro è inutile.<para/>
    /// In caso non spedisci niente come parametro (il valore è null o una stringa vuota), viene usata la proprietà color (o colour) del Material.</param>
    public Color GetColore(String nomeProprietaColore = null)
    {
        // Black, alpha 0, is the fallback whenever no colour source is found.
        if (!this.componenti.AlmenoUnComponenteOttenuto()) return Color.black;

        // A Renderer takes precedence over the other components, so a SpriteRenderer is handled
        // here too.
        if(this.IsRenderer())
        {
            if (this.componenti.renderer.materials == null || this.componenti.renderer.materials.Length == 0) return Color.black;
            Color ret = Color.black;

            // Returns the colour of the first material that yields one and ignores the rest.
            foreach (Material materiale in this.componenti.renderer.materials)
            {
                if (!String.IsNullOrEmpty(nomeProprietaColore))
                    ret = materiale.GetColor(nomeProprietaColore);
                else
                {
                    // Looks for C# properties on the Material type by reflection, not shader
                    // properties; when none exists the material is skipped.
                    PropertyInfo colorOpzione1 = materiale.GetType().GetProperty("color") ?? materiale.GetType().GetProperty("colour");
                    PropertyInfo colorOpzione2 = materiale.GetType().GetProperty("_Color") ?? materiale.GetType().GetProperty("_Colour");

                    if (colorOpzione1 == null && colorOpzione2 == null) continue;
                    ret = colorOpzione1 != null ? (Color)colorOpzione1.GetValue(materiale) : (Color)colorOpzione2.GetValue(materiale);
                }
                break;
            }

            return ret;
        }

        // CanvasGroup has no colour, so an object carrying only a CanvasGroup gets black.
        if (this.componenti.AlmenoUnComponenteOttenuto())
        {
            if (this.componenti.graphic != null)
                return this.componenti.graphic.color;
            else if (this.componenti.spriteRenderer != null)
                return this.componenti.spriteRenderer.color;
            else if (this.componenti.textMesh != null)
                return this.componenti.textMesh.color;
        }

        return Color.black;
    }

    /// <summary>
    /// Ottiene il colore di tutti i materiali applicati all'oggetto (se il GameObject ha un Renderer).
    /// </summary>
    public Color[] GetColori(String nomeProprietaColore = null)
    {
        if (!this.IsRenderer()) return null;
        Color[] ret = new Color[this.componenti.renderer.materials.Length];

        for(int i = 0; i < this.componenti.renderer.materials.Length; i++)
        {
            Material materiale = this.componenti.renderer.materials[i];

            if (!String.IsNullOrEmpty(nomeProprietaColore))
                ret[i] = materiale.GetColor(nomeProprietaColore);
            else
            {
                PropertyInfo colorOpzione1 = materiale.GetType().GetProperty("color") ?? materiale.GetType().GetProperty("colour");
                PropertyInfo colorOpzione2 = materiale.GetType().GetProperty("_Color") ?? materiale.GetType().GetProperty("_Colour");

                // A skipped material leaves its slot at default, transparent black, while the
                // array still has one entry per material.
                if (colorOpzione1 == null && colorOpzione2 == null) continue;
                ret[i] = colorOpzione1 != null ? (Color)colorOpzione1.GetValue(materiale) : (Color)colorOpzione2.GetValue(materiale);
            }
        }

        // Null instead of an empty array when the renderer has no materials.
        return ret.Length == 0 ? null : ret;
    }


    /// <summary>
    /// Imposta il colore dell'oggetto (se il GameObject ha un Renderer) con UI.Graphic o con Renderer.
    /// </summary>
    /// <param name="nomeProprietaColore">(in caso di Material personalizzato o da shader Unity) il nome della proprietà che contiene il colore. Per gli oggetti canvasGroup e graphic, questo parametro è inutile.<para/>
    /// In caso non spedisci niente come parametro (il valore è null o una stringa vuota), viene usata la proprietà color (o colour) del Material.</param>
    /// <param name="istanziaNuovoMaterial">in caso di Material su un componente di tipo Renderer, il Material viene istanziato in automatico per ogni indice (esclusi quelli con shader interni).</param>
    public void SetColore(Color colore, bool istanziaNuovoMaterial = true, String nomeProprietaColore = null)
    {
        if (!this.componenti.AlmenoUnComponenteOttenuto()) return;

        if(!this.IsRenderer())
        {
            if (this.componenti.graphic != null)
                this.componenti.graphic.color = colore;
            else if (this.componenti.spriteRenderer != null)
                this.componenti.spriteRenderer.color = colore;
            else if (this.componenti.textMesh != null)
                this.componenti.textMesh.color = colore;
        }
        else
        {
            Material[] materiali = this.componenti.renderer.materials;

            for(int i = 0; i < materiali.Length; i++)
            {
                // The "internal" test reads the first material's shader for every slot. Each new
                // Material copy allocates a fresh asset.
                Material materiale = istanziaNuovoMaterial && !this.componenti.renderer.material.shader.name.ToLower().Contains("internal") ? new Material(materiali[i]) : materiali[i];

                if (!string.IsNullOrEmpty(nomeProprietaColore))
                    materiale.SetColor(nomeProprietaColore, colore);
                else
                {
                    PropertyInfo colorOpzione1 = materiale.GetType().GetProperty("color") ?? materiale.GetType().GetProperty("colour");
                    PropertyInfo colorOpzione2 = materiale.GetType().GetProperty("_Color") ?? materiale.GetType().GetProperty("_Colour");

                    if (colorOpzione1 == null && colorOpzione2 == null) continue;
                    if (colorOpzione1 != null)
                        colorOpzione1.SetValue(materiale, colore);
                    else
                        colorOpzione2.SetValue(materiale, colore);
                }

                // Edits go into the array, and the whole array must be assigned back for the
                // renderer to use it; the renderer's instance a new copy replaces is released.
                if (materiale != materiali[i]) Destroy(materiali[i]);
                materiali[i] = materiale;
            }

            this.componenti.renderer.materials = materiali;
        }
    }

    /// <summary>
    /// Ottiene la trasparenza dell'oggetto (se il GameObject ha un Renderer) con UI.Graphic o con Renderer.
    /// </summary>
    /// <param name="nomeProprietaColore">(in caso di Material personalizzato o da shader Unity) il nome della proprietà che contiene il colore. Per gli oggetti canvasGroup e graphic, questo parametro è inutile.<para/>
    /// In caso non spedisci niente come parametro (il valore è null o una stringa vuota), viene usata la proprietà color (o colour) del Material.</param>
    public float GetAlpha(String nomeProprietaColore = null)
    {
        if (this.componenti.canvasGroup != null) return this.componenti.canvasGroup.alpha;
        return this.GetColore(nomeProprietaColore).a;
    }

    /// <summary>
    /// Ottiene la trasparenza di tutti i materiali applicati all'oggetto (se il GameObject ha un Renderer).
    /// </summary>
    public float[] GetAlphas(String nomeProprietaColore = null)
    {
        if (!this.IsRenderer()) return null;

        // Slots with no readable colour come out as alpha 0.
        return this.GetColori(nomeProprietaColore).Select((x) => x.a).ToArray();
    }

    /// <summary>
    /// Imposta la trasparenza dell'oggetto (se il GameObject ha un Renderer) con UI.Graphic o con Renderer.
    /// </summary>
    /// <param name="nomeProprietaColore">(in caso di Material personalizzato o da shader Unity) il nome della proprietà che contiene il colore. Per gli oggetti canvasGroup e graphic, questo parametro è inutile.<para/>
    /// In caso non spedisci niente come parametro (il valore è null o una stringa vuota), viene usata la proprietà color (o colour) del Material.</param>
    /// <param name="istanziaNuovoMaterial">in caso di Material su un componente di tipo Renderer, il Material viene istanziato in automatico per ogni indice (esclusi quelli con shader interni).</param>
    public void SetAlpha(float alfa, bool istanziaNuovoMaterial = true, String nomeProprietaColore = null)
    {
        // A CanvasGroup fades the whole group, so it takes the alpha alone.
        if (this.componenti.canvasGroup != null) { this.componenti.canvasGroup.alpha = alfa; return; }
        // Reads the colour before writing it, so RGB stays as it is; for a Renderer that colour
        // comes from the first readable material and is written to all of them.
        Color colore = this.GetColore(nomeProprietaColore);
        colore.a = alfa;
        this.SetColore(colore, istanziaNuovoMaterial, nomeProprietaColore);
    }


    #region Transform e tween

    public Vector3 GetScale() { return this.transform.localScale; }
    public Vector3 GetPosition() { return this.transform.position; }
    public Vector3 GetLocalPosition() { return this.transform.localPosition; }
    public Vector3 GetEuler() { return this.transform.eulerAngles; }

    /// <summary>
    /// True when the children carry graphic elements of their own besides this one.
    /// </summary>
    public bool IsPiuGrafici()
    {
        return this.GetComponentsInChildren<ElementoGrafico>(true).Length > 1;
    }

    public void KillTween()
    {
        LorrariaTween.Cancella(this.gameObject);
    }

    public void KillAllTweens()
    {
        foreach (ElementoGrafico elemento in this.GetComponentsInChildren<ElementoGrafico>(true))
            elemento.KillTween();
    }

    /// <summary>
    /// Sets the opacity through the material property named by the animation when the object has a
    /// Renderer; false when the object shows nothing that has an opacity.
    /// </summary>
    public bool SetOpacity(float opacita, Transizione.AnimazioneOpacita animazioneOpacita)
    {
        if (!this.componenti.AlmenoUnComponenteOttenuto()) return false;
        this.SetAlpha(opacita, true, this.IsRenderer() ? animazioneOpacita.nomeProprietaColore : null);
        return true;
    }

    public bool GetOpacity(Transizione.AnimazioneOpacita animazioneOpacita, out float opacita)
    {
        opacita = this.GetAlpha(this.IsRenderer() ? animazioneOpacita.nomeProprietaColore : null);
        return this.componenti.AlmenoUnComponenteOttenuto();
    }

    #endregion

    #region Inizializzazione

    private void Awake()
    {
        this.AggiornaComponenti();
    }

    public void AggiornaComponenti()
    {
        if (!this.HasGameObject()) return;

        // Fills only empty slots, then trims duplicates, so the material count reflects the
        // renderer at refresh time.
        if (this.componenti.canvasGroup == null) this.componenti.canvasGroup = this.gameObject.GetComponent<CanvasGroup>();
        if (this.componenti.graphic == null) this.componenti.graphic = this.gameObject.GetComponent<Graphic>();
        if (this.componenti.spriteRenderer == null) this.componenti.spriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();
        if (this.componenti.textMesh == null) this.componenti.textMesh = this.gameObject.GetComponent<TextMesh>();
        if (this.componenti.renderer == null) this.componenti.renderer = this.gameObject.GetComponent<Renderer>();
        if (this.componenti.renderer != null) this.CalcolaMaterialiApplicati();
        this.componenti.EliminaDoppioni();
    }

    #endregion
}
