/*
 * Gives one text and font-size API over a TextMeshPro text, a UI Text or a TextMesh on the same
 * object. Awake collects these components. Every get and set uses the first one present, in the
 * order TMP, Text, TextMesh. If none is found, reads return null and writes do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[Serializable]
public class Scritta : MonoBehaviour
{
    [Serializable]
    public class Componenti
    {
        [ReadOnly] public TextMesh textMesh;
        [ReadOnly] public TMP_Text TMP;
        [ReadOnly] public Text text;

        public bool AlmenoUnComponenteOttenuto()
        {
            return (this.textMesh != null) || (this.TMP != null) || (this.text != null);
        }
    }

    [ButtonInspector, SerializeField] private bool inspector_bottone;
    public Componenti componenti = new Componenti();
    /// <summary>
    /// Writing speed of the text; -1 writes it at once (the only speed the callers ask for).
    /// </summary>
    public float speed = -1;
    private int dimensione;
    /// <summary>
    /// Font size for the current translation; zero keeps the component's own size.
    /// </summary>
    public int resize
    {
        get { return this.dimensione; }
        // A zero or negative value is stored but leaves the component's font size untouched.
        set { this.dimensione = value; if (value > 0) this.SetSize(value); }
    }

    private bool HasGameObject() { return this.gameObject != null; }

    public String text
    {
        get { return this.GetText(); }
        set { this.SetText(value); }
    }

    /// <summary>
    /// This is the same text as the text property, read and written through GetText and SetText.
    /// </summary>
    public string testoDaMostrare
    {
        get { return this.GetText(); }
        set { this.SetText(value); }
    }

    public bool IsInizializzata { get { return this.componenti.AlmenoUnComponenteOttenuto(); } }
    
    public string GetText()
    {
        if (this.componenti.AlmenoUnComponenteOttenuto())
        {
            if (this.componenti.TMP != null)
                return this.componenti.TMP.text;
            else if (this.componenti.text != null)
                return this.componenti.text.text;
            else if (this.componenti.textMesh != null)
                return this.componenti.textMesh.text;
        }

        // Null means no text component was found.
        return null;
    }

    public void SetText(String testo)
    {
        // The priority matches GetText, so a value written here is read back from the same
        // component.
        if (!this.componenti.AlmenoUnComponenteOttenuto()) return;

        if (this.componenti.TMP != null)
            this.componenti.TMP.text = testo;
        else if (this.componenti.text != null)
            this.componenti.text.text = testo;
        else if (this.componenti.textMesh != null)
            this.componenti.textMesh.text = testo;
    }

    /// <summary>
    /// Only the highest-priority component present is resized. If several exist, the others keep
    /// their size.
    /// </summary>
    public void SetSize(int fontSize)
    {
        if(this.componenti.AlmenoUnComponenteOttenuto())
        {
            if(this.componenti.TMP != null)
                this.componenti.TMP.fontSize = fontSize;
            else if (this.componenti.text != null)
                this.componenti.text.fontSize = fontSize;
            else if (this.componenti.textMesh != null)
                this.componenti.textMesh.fontSize = fontSize;
        }
    }

    private void Awake()
    {
        this.AggiornaComponenti();
    }

    /// <summary>
    /// Only empty slots are filled, so references already set in the inspector are kept. Call this
    /// again after adding a text component at runtime. The lookup order here does not affect which
    /// component GetText and SetText use.
    /// </summary>
    public void AggiornaComponenti()
    {
        if (!this.HasGameObject()) return;
        if (this.componenti.textMesh == null) this.componenti.textMesh = this.gameObject.GetComponent<TextMesh>();
        if (this.componenti.TMP == null) this.componenti.TMP = this.gameObject.GetComponent<TMP_Text>();
        if (this.componenti.text == null) this.componenti.text = this.gameObject.GetComponent<Text>();
    }
}
