using System;
using UnityEngine;
using TMPro;

/// <summary>
/// Fills the rarity, name and hand-direction texts and lights one star per rarity point for a given
/// skin.
/// </summary>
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


    void PrendiDatiSkin()
    {
        this.listaDatiSkin=this.gameObject.scene.GetRootGameObjects()[0].GetComponent<Controller>().datiGioco.prendiDatiSkin();
    }


    /// <summary>
    /// Re-reads the skin table and controller from the first root object of the scene on every
    /// call.
    /// </summary>
    public void Imposta(Skin skin, TipoMano tipoMano)
    {
        this.PrendiDatiSkin();

        controller = this.gameObject.scene.GetRootGameObjects()[0].GetComponent<Controller>();
        DatiSkin datiSkin = new DatiSkin();
        // Matches by GameObject name; if no entry matches, a fresh DatiSkin is used, and if
        // several match, the last one wins.
        for (int i = 0; i < this.listaDatiSkin.Length; i++)
        {
            DatiSkin daConfront = this.listaDatiSkin[i];
            if (daConfront.nomeSkinInterno==skin.gameObject.name)
            {
                datiSkin = daConfront;
            }
        }
        this.scrittaRarita.text = datiSkin.nomeVisibile.ToUpper();
        this.scrittaRarita.color = datiSkin.coloreRarita;
        this.fasciaColorata.color = datiSkin.coloreRarita;
        this.scrittaNomeMano.text = skin.nomeVero.ToUpper();
        this.scrittaDirezione.text = (tipoMano==TipoMano.left)? stringaLeft.ottieniStringaTradottaFormattata() : stringaRight.ottieniStringaTradottaFormattata() ;
        
        int stelleDaAccendere = datiSkin.rarita;

        // Every star is first switched off and its "lista" flag cleared, so stars lit by an
        // earlier skin never stay on; a rarity above the array length just lights them all.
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
