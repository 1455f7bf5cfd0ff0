/*
 * Carousel card on the main menu that opens a TipoMenu destination. Inizializza fills the
 * background, icon and text, shows the lock group when stars are required, and adds a tap listener
 * that hands the destination to MenuMain. Focus plays the change sound, clears the Race badge and
 * enables the button; unfocus disables it.
 */
using UnityEngine;
using TMPro;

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
        ControllerMenu managerMenu = ControllerMenu.Instance;
        // Without ControllerMenu, the card keeps its previous data and gets no tap listener.
        if (managerMenu == null) return;
        this.dati = dati;
        this.sfondo.sprite = dati.sfondo;
        this.icona.sprite = dati.icona;
        this.scritta.text = dati.scritta.GetStringaTradotta();
        this.destinazione = dati.destinazione;
        // The lock group appears only when stars are required and stays visible afterwards;
        // AggiornaStelleNecessarie changes only the colour, the badge and the count.
        this.gruppoBloccato.SetActive(false);
        if (dati.stelleNecessarie > 0)
        {
            this.gruppoBloccato.SetActive(true);
            this.AggiornaStelleNecessarie();
        }

        // For Race, the notifica value overrides any badge state AggiornaStelleNecessarie has just
        // set.
        if (this.destinazione == TipoMenu.Race)
        {
            this.SetNotifica(notifica);
        }
        // Each call adds a new listener; initialising the same card twice opens the destination
        // twice per tap.
        this.bottone.callback.onTap.AddRuntimeListener(delegate
        {
            this.menu.SchedaCaroselloPremuta(this.destinazione, this.dati.aspettaCheSiaUscito);
        });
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

        Controller controller = Controller.Instance;
        int stelleNecessarie = this.dati.stelleNecessarie;
        // Needing 10 stars with 7 owned shows 3, hides the badge and tints the background with
        // coloreBloccato. With 12 owned it shows 0, shows the badge and restores white.
        int stelle = controller.salvataggio.ContaStelle();
        if (stelle < this.dati.stelleNecessarie)
        {
            this.badge.SetActive(false);
            this.scrittaStelleNecessarie.text = (stelleNecessarie - stelle).ToString();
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
        this.sfondo.color = this.coloreBloccato;
    }

    /// <summary>
    /// Unlocking gives the background back its own colours.
    /// </summary>
    public void Sblocca()
    {
        this.sfondo.color = Color.white;
    }

    public override void FocusElemento(bool primaAccensione = true)
    {
        if (this.isInFocus)
        {
            return;
        }

        if (this.suonoCambiaElemento != null)
        {
            if (AudioManager.Instance != null) AudioManager.Instance.Play(this.suonoCambiaElemento);
        }

        if (this.destinazione == TipoMenu.Race)
        {
            this.SetNotifica(false);
        }

        // The pendulum swings only when the button goes from inactive to active, not on repeated
        // focus calls.
        if (this.bottone.IsAttivo())
        {
            return;
        }
        this.bottone.Attiva();
        if (this.scriptPendolo == null) return;
        this.scriptPendolo.PlayOneShot();
    }

    public override void UnfocusElemento(bool primaAccensione = true)
    {
        // ApplicaScala unfocuses off-centre cards on every pass; this check keeps Disattiva from
        // running again on a button that is already inactive.
        if (this.bottone.IsAttivo() == false)
        {
            return;
        }

        this.bottone.Disattiva();
    }
}
