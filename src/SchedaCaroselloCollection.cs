/*
 * Carousel card for a hand skin in the collection menu. Inizializza sets the skin, the left or
 * right tilt and the locked look. Focus starts the hand animation, reports the skin to
 * MenuCollections and enables the button only for owned skins; Equipaggia lights the beam and
 * selects the skin.
 */
using UnityEngine;
using TMPro;

public class SchedaCaroselloCollection : ElementoCarosello
{
    public ManoGrafica manoGrafica;
    public Rotazione rotazione;
    public Bottone bottone;
    public GameObject bloccoLock;
    public Transizione fascioLuce;
    public AudioClip suonoCambiaElemento;

    private MenuCollections menuCollections;
    public Skin skin;
    private TipoMano tipoMano;

    /// <summary>
    /// Locked skins show the darkened hand and the lock overlay; the button stays off until the
    /// card gains focus.
    /// </summary>
    public void Inizializza(MenuCollections menu, Skin skin, bool posseduta, TipoMano tipoMano)
    {
        this.menuCollections=menu;
        this.skin=skin;
        this.tipoMano=tipoMano;

        // The skin is also stored on manoGrafica so OnEnable can rebuild the hand from it.
        this.manoGrafica.skin = skin;
        this.manoGrafica.Inizializza(skin);
        this.ImpostaDirezione();
        this.manoGrafica.SetOscurata(!posseduta);
        
        this.bloccoLock.SetActive(!posseduta);
        this.bottone.Disattiva();
    }

    public void Equipaggia()
    {
        this.fascioLuce.Appari();

        // Only left and right are forwarded; any other hand type does nothing but light up and
        // disable.
        if (tipoMano == TipoMano.Sinistra || tipoMano == TipoMano.Destra)
        {
            this.menuCollections.SelezionaSkin(this.skin);
        }

        this.bottone.Disattiva();
    }

    public void Disequipaggia()
    {
        this.bottone.Attiva();
    }

    /// <summary>
    /// Left tilts the Rotazione component 40 on z and right tilts it -40; other hand types leave
    /// both unchanged.
    /// </summary>
    private void ImpostaDirezione()
    {
        if (tipoMano == TipoMano.Sinistra)
        {
            this.manoGrafica.tipo = TipoMano.Sinistra;
            this.rotazione.rotazione = Vector3.forward * 40;
            this.manoGrafica.transform.rotation = new Quaternion(0, 0, 0, this.manoGrafica.transform.rotation.w);
        }
        else if (tipoMano == TipoMano.Destra)
        {
            this.manoGrafica.tipo = TipoMano.Destra;
            this.rotazione.rotazione = Vector3.forward * -40;
            this.manoGrafica.transform.rotation = new Quaternion(0, 0, 0, this.manoGrafica.transform.rotation.w);
        }
    }

    public void OnEnable()
    {
        if (this.gameObject.scene.isLoaded == false) return;
        this.manoGrafica.Inizializza(this.manoGrafica.skin);
        this.ImpostaDirezione();
    }

    public override void FocusElemento(bool primaAccensione = false)
    {
        // ApplicaScala sends focus to the central card every frame, so this guard lets the
        // animation, the menu report and the sound run once per focus gain.
        if (this.isInFocus)
        {
            return;
        }

        this.manoGrafica.SetStatoAnimazione(StatoAnimazione.Aspetto, true);
        this.menuCollections.ElementoInFocus(this.skin, this.tipoMano);

        if(this.suonoCambiaElemento!=null)
        {
            this.suonoCambiaElemento.Play();
        }

        // The lock overlay, set from ownership in Inizializza, decides whether focus enables the
        // button.
        if (this.bloccoLock.activeSelf)
        {
            this.bottone.Disattiva();
        }
        else
        {
            this.bottone.Attiva();
        }
    }

    public override void UnfocusElemento(bool primaAccensione = false)
    {
        // There is no guard here: unfocused cards get this call on every carousel pass.
        this.manoGrafica.SetStatoAnimazione(StatoAnimazione.Aspetto, false);

        this.bottone.Disattiva();
    }
}
