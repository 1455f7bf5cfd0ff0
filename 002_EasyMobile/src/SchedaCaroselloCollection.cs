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
    private Skin skin;
    private TipoMano tipoMano;

    /// <summary>
    /// Locked skins show immagineBloccato and the lock overlay; the button stays off until the card
    /// gains focus.
    /// </summary>
    public void Inizializza(MenuCollections menu, Skin skin, bool posseduta, TipoMano tipoMano)
    {
        this.menuCollections=menu;
        this.skin=skin;
        this.tipoMano=tipoMano;

        this.manoGrafica.ImpostaDataSkin(skin);
        this.manoGrafica.ImpostaDirezione(tipoMano);
        if (!posseduta)
        {
            this.manoGrafica.GetComponent<ManoGraficaIconador>().ImpostaGrafica(this.skin.immagineBloccato, this.tipoMano);
        }
        else
        {
            this.manoGrafica.GetComponent<ManoGraficaIconador>().ImpostaGrafica(this.skin.immagineDisponibile, this.tipoMano);
        }
        
        this.bloccoLock.SetActive(!posseduta);
        this.bottone.Disattiva();
    }

    public void Equipaggia()
    {
        this.manoGrafica.PulsaTitolo();

        // Only left and right are forwarded; any other hand type does nothing but pulse and
        // disable.
        if (tipoMano == TipoMano.left)
        {
            this.menuCollections.EsautoscatolaConSkin(this.skin, TipoMano.left);
        }
        else if (tipoMano == TipoMano.right)
        {
            this.menuCollections.EsautoscatolaConSkin(this.skin, TipoMano.right);
        }

        this.bottone.Disattiva();
    }

    public void Disequipaggia()
    {
        this.bottone.Attiva();
    }

    private void ImpostaDirezione()
    {
        if (tipoMano == TipoMano.left)
        {
            this.manoGrafica.ImpostaDirezione(TipoMano.left);
            this.rotazione.rotazione = 40;
            // Keeps w and zeroes x, y and z, which is not a normalised rotation unless w is ±1.
            this.manoGrafica.transform.rotation = new Quaternion(0, 0, 0, this.manoGrafica.transform.rotation.w);
        }
        else if (tipoMano == TipoMano.right)
        {
            this.manoGrafica.ImpostaDirezione(TipoMano.right);
            this.rotazione.rotazione = -40;
            this.manoGrafica.transform.rotation = new Quaternion(0, 0, 0, this.manoGrafica.transform.rotation.w);
        }
    }

    public void OnEnable()
    {
        // Skips while the scene is still loading, before the skin data exists.
        if (this.gameObject.scene.isLoaded == false) return;
        this.manoGrafica.ImpostaDataSkin(this.manoGrafica.ottieniDatiSkin());
        this.ImpostaDirezione();
    }

    public override void FocusElemento(bool parametroUno = false)
    {
        // Refocusing an already focused card plays no sound and leaves the button as it is.
        if (this.isInFocus)
        {
            return;
        }

        this.manoGrafica.isSvolazzante = true;
        ManagerAudio manager = ManagerAudio.PrendiIstanza();

        if(this.suonoCambiaElemento!=null)
        {
            manager?.EseguiSoundEffect(new AudioRequestData(this.suonoCambiaElemento));
        }

        // The button is only enabled for owned skins, those without the lock overlay.
        if (this.bloccoLock.activeSelf)
        {
            this.bottone.Disattiva();
        }
        else
        {
            this.bottone.Attiva();
        }
    }

    public override void UnfocusElemento(bool parametroUno = false)
    {
        this.manoGrafica.isSvolazzante = false;

        this.bottone.Disattiva();
    }
}
