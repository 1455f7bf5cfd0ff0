using UnityEngine;
using TMPro;

/// <summary>
/// Main-menu card that opens a TipoMenu destination and locks until the player has enough stars.
/// </summary>
public class SchedaCaroselloMain : ElementoCarosello
{
    public Color coloreBloccato;

    public SpriteRenderer sfondo;
    public SpriteRenderer icona;
    public GameObject gruppoBloccato;
    public GameObject badge;
    public TMP_Text scritta;
    public TMP_Text scrittaStelleNecessarie;
    public Bottone bottone;
    public Pendolo scriptPendolo;
    public AudioClip suonoCambiaElemento;
    private TipoMenu destinazione;

    private MenuMain menu;
    [ReadOnly][SerializeField] private DatiSchedaCaroselloMain dati;
    [SerializeField, ButtonInspector(nameof(Blocca))] private bool inspector_bottone_20;
    [SerializeField, ButtonInspector(nameof(Sblocca))] private bool inspector_bottone_21;

    public void Inizializza(MenuMain menu, DatiSchedaCaroselloMain dati, bool notifica = false)
    {
        this.menu = menu;
        ManagerMenu managerMenu = ManagerMenu.PrendiIstanza();
        // Without a menu manager the card is left unconfigured.
        if (managerMenu == null) return;
        this.dati = dati;
        this.sfondo.sprite = dati.sfondo;
        this.icona.sprite = dati.icona;
        this.destinazione = dati.destinazione;
        this.gruppoBloccato.SetActive(false);
        if (dati.haStelleNecessarie)
        {
            this.gruppoBloccato.SetActive(true);
            this.AggiornaStelleNecessarie();
        }

        if (this.destinazione == TipoMenu.gara)
        {
            this.SetNotifica(notifica);
            // Each call adds a new listener; initialising the same card twice opens the
            // destination twice per press.
            this.bottone.onPremuto.AddListener(delegate
            {
                this.gameObject.scene.GetRootGameObjects()[0].GetComponent<ManagerMenu>().AttivaManuale(TipoMenu.gara);
            });
        }
        else if (this.destinazione == TipoMenu.classifica)
        {
            this.bottone.onPremuto.AddListener(delegate
            {
                this.gameObject.scene.GetRootGameObjects()[0].GetComponent<ManagerMenu>().AttivaManuale(TipoMenu.classifica);
            });
        }
        else if (this.destinazione == TipoMenu.bonus)
        {
            this.bottone.onPremuto.AddListener(delegate
            {
                this.gameObject.scene.GetRootGameObjects()[0].GetComponent<ManagerMenu>().AttivaManuale(TipoMenu.bonus);
            });
        }
        else if (this.destinazione == TipoMenu.collections)
        {
            this.bottone.onPremuto.AddListener(delegate
            {
                this.gameObject.scene.GetRootGameObjects()[0].GetComponent<ManagerMenu>().AttivaManuale(TipoMenu.collections);
            });
        }
        else if (this.destinazione == TipoMenu.negozio)
        {
            this.bottone.onPremuto.AddListener(delegate
            {
                this.gameObject.scene.GetRootGameObjects()[0].GetComponent<ManagerMenu>().AttivaManuale(TipoMenu.negozio);
            });
        }
    }

    public void SetNotifica(bool valore)
    {
        this.badge.SetActive(valore);
    }

    public void AggiornaStelleNecessarie()
    {
        if (this.gameObject.scene.isLoaded == false)
        {
            return;
        }

        Controller controller = this.gameObject.scene.GetRootGameObjects()[0].GetComponent<Controller>();
        int stelleNecessarie = this.dati.stelleNecessarie;
        // Shows how many stars are still missing, e.g. 12 needed with 7 owned displays 5; the
        // badge appears only once the card is unlocked.
        if (controller.salvataggioGiocatore.stelle < this.dati.stelleNecessarie)
        {
            this.badge.SetActive(false);
            this.scrittaStelleNecessarie.text = (stelleNecessarie - controller.salvataggioGiocatore.stelle).ToString();
            this.Blocca();
        }
        else
        {
            this.badge.SetActive(true);
            this.scrittaStelleNecessarie.text = "0";
            this.Sblocca();
        }
    }

    public void Blocca()
    {
        var colors = this.bottone.bottone.colors;
        // StopCoroutine with a new enumerator instance does not stop the running fade, so a fade
        // may overwrite these colours.
        StopCoroutine(this.bottone.IFadeInColore());
        colors.normalColor = this.coloreBloccato;
        colors.highlightedColor = this.coloreBloccato;
        colors.selectedColor = this.coloreBloccato;
        colors.pressedColor = this.coloreBloccato;
        colors.disabledColor = this.coloreBloccato;
        this.bottone.bottone.colors = colors;
    }

    /// <summary>
    /// Unlocking restores the button's inactive colour for every state.
    /// </summary>
    public void Sblocca()
    {
        var colors = this.bottone.bottone.colors;
        StopCoroutine(this.bottone.IFadeInColore());
        colors.normalColor = this.bottone.coloreInattivo;
        colors.highlightedColor = this.bottone.coloreInattivo;
        colors.selectedColor = this.bottone.coloreInattivo;
        colors.pressedColor = this.bottone.coloreInattivo;
        colors.disabledColor = this.bottone.coloreInattivo;
        this.bottone.bottone.colors = colors;
    }

    public override void FocusElemento(bool parametroUno = true)
    {
        if (this.isInFocus)
        {
            return;
        }

        if (this.suonoCambiaElemento != null)
        {
            ManagerAudio.PrendiIstanza()?.EseguiSoundEffect(new AudioRequestData(this.suonoCambiaElemento));
        }

        // Focusing the race card clears its notification badge.
        if (this.destinazione == TipoMenu.gara)
        {
            this.SetNotifica(false);
        }

        // The pendulum restarts only when the button was inactive before focus.
        if (this.bottone.attivo)
        {
            return;
        }
        this.bottone.Attiva();
        if (this.scriptPendolo == null) return;
        this.scriptPendolo.Inizializza();
    }

    public override void UnfocusElemento(bool parametroUno = true)
    {
        if (this.bottone.attivo == false)
        {
            return;
        }

        this.bottone.Disattiva();
    }
}
