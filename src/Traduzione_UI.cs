/*
 * Unity component that writes a localized text into the Scritta on the same GameObject. Start
 * caches that Scritta and calls Traduci. Traduci takes the text and resize either from a shared
 * StringaTradotta asset or from matching entries in its own translation list. Reset restores
 * default settings and gives the list 50 empty slots.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Traduzione_UI : MonoBehaviour
{
    [Header("Debug"), OnValueChanged("Traduci")]
    public bool debug;

    [EnableIf("usaStringaGlobale", true), Tooltip("Lingua della scritta")]
    public SystemLanguage lingua;

    [SerializeField, ButtonInspector(ButtonSpacing.Before)]
    private bool inspector_bottone_44;

    [Header("Stringa globale"), ToggleSinistra]
    public bool usaStringaGlobale;

    [NoLabel]
    [EnableIf("usaStringaGlobale", comparison: true)]
    public StringaTradotta assetTraduzione;

    [SerializeField, Space(20f), HeaderStackable("Opzioni non necessarie", add: 4),
     EnableIf("debug", comparison: true)]
    private bool inspector_header_52;

    [EnableIf("debug", true)] public Traduzione_UI.ListaTraduzioni listaTraduzioni;

    private Scritta scritta;

    private void Start()
    {
        PrendiReferences();
        Traduci();
    }

    private void PrendiReferences()
    {
        this.scritta = this.GetComponent<Scritta>();
    }

    /// <summary>
    /// Speed is set to -1 before every text change, while resize is assigned only when it differs.
    /// </summary>
    void SetScritta(string testo, int resize)
    {
        this.scritta.speed = -1;
        if (this.scritta.resize != resize) this.scritta.resize = resize;
        this.scritta.SetText(testo);
    }

    [ContextMenu("Setta stringa")]
    public void Traduci()
    {
        // Traduci can run from the context menu before Start, so the reference is fetched lazily.
        if (this.scritta == null) PrendiReferences();

        debug = false;
        if (this.usaStringaGlobale == true)
        {
            SetScritta(this.assetTraduzione.GetStringaTradotta(), this.assetTraduzione.GetResize());
            return;
        }

        // For English the method returns without touching the Scritta, so its current text stays.
        if (this.lingua == SystemLanguage.English) return;
        // There is no break, so every matching entry is applied in order and the last one wins.
        // For example, if slots 3 and 7 both match, the text ends as slot 7's.
        for (int i = 0; i < this.listaTraduzioni.listaElementi.Length; i++)
        {
            if (this.listaTraduzioni.listaElementi[i] == null) continue;
            if (this.listaTraduzioni.listaElementi[i].lingua != this.lingua) continue;
            SetScritta(this.listaTraduzioni.listaElementi[i].testo,
                       this.listaTraduzioni.listaElementi[i].resize);
        }
    }

    void Reset()
    {
        this.debug = false;
        this.lingua = SystemLanguage.English;
        this.assetTraduzione = null;
        PopolaLista();
    }

    void PopolaLista()
    {
        // All 50 slots start null, which the loop in Traduci skips.
        this.listaTraduzioni.listaElementi = new Traduzione[50];
    }

    void CambiaValoreDebug()
    {
        this.debug = !this.debug;
    }

    [Serializable]
    public class ListaTraduzioni
    {
        [Reordable] public Traduzione[] listaElementi;
    }
}
