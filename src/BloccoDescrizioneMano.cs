/*
 * Fills a hand-skin description panel. Imposta looks up the skin's data and writes its translated
 * rarity name and colour, its translated name in upper case and a left or right label. It then
 * lights as many stars as the rarity's numeric value. The controller's rarity arrays are indexed
 * by that value, so they need an entry for every rarity.
 */
using System;
using UnityEngine;
using TMPro;

public class BloccoDescrizioneMano : MonoBehaviour
{
    public TMP_Text scrittaRarita;
    public TMP_Text scrittaNomeMano;
    public TMP_Text scrittaDirezione;
    public StringaTradotta stringaLeft;
    public StringaTradotta stringaRight;
    public SpriteRenderer fasciaColorata;
    [Header("Stelline")]
    public GameObject[] stelline;
    [ReadOnly] public DatiSkin[] listaDatiSkin;
    private Controller controller;


    /// <summary>
    /// Always leaves a single-entry list holding what Risorse returns for the skin, so the search
    /// in Imposta runs over that one entry.
    /// </summary>
    void PrendiDatiSkin(Skin skin)
    {
        this.listaDatiSkin=new DatiSkin[] { Risorse.PrendiDatiSkin(skin) };
    }


    /// <summary>
    /// Re-reads the skin's data and the controller's rarity colours and names on every call.
    /// </summary>
    public void Imposta(Skin skin, TipoMano tipoMano)
    {
        this.PrendiDatiSkin(skin);

        controller = Controller.Instance;
        DatiSkin datiSkin = ScriptableObject.CreateInstance<DatiSkin>();
        // Matches by skin; if no entry matches, a fresh DatiSkin is used, and if several match,
        // the last one wins.
        for (int i = 0; i < this.listaDatiSkin.Length; i++)
        {
            DatiSkin daConfront = this.listaDatiSkin[i];
            if (daConfront != null && daConfront.skin==skin)
            {
                datiSkin = daConfront;
            }
        }
        this.scrittaRarita.text = controller.traduzioniRarita[(int)datiSkin.rarita].GetStringaTradotta().ToUpper();
        this.scrittaRarita.color = controller.coloriRarita[(int)datiSkin.rarita];
        this.fasciaColorata.color = controller.coloriRarita[(int)datiSkin.rarita];
        this.scrittaNomeMano.text = datiSkin.nomeSkin.GetStringaTradotta().ToUpper();
        this.scrittaDirezione.text = (tipoMano==TipoMano.Sinistra)? stringaLeft.GetStringaTradotta() : stringaRight.GetStringaTradotta() ;
        
        int stelleDaAccendere = (int)datiSkin.rarita;

        // Every star is hidden and its Animator bool cleared first, so stars from an earlier call
        // don't linger. Then the stars below the rarity value come back: a value of 3 shows stars
        // 0 to 2, and a value at or above the array length shows them all.
        for (int i = 0; i < this.stelline.Length; i++)
        {
            var stellina = this.stelline[i];
            stellina.SetActive(false);
            stellina.GetComponent<Animator>().SetBool("lista", false);
            if (i < stelleDaAccendere)
            {
                stellina.SetActive(true);
            }
        }
    }
}
