using UnityEngine;
using EasyMobile;
using TMPro;
using UnityEngine.UI;

public class PolaroidShare : MonoBehaviour
{
    [Header("Reference componenti")]
    public Color coloreScrittaShareAttiva;
    public Color coloreScrittaShareDisattiva;
    [Header("Reference oggetti")]
    public ClipPlayerUI clipPlayer;
    public GameObject spinnerLoading;
    public Bottone bottone;
    public Text scrittaShare;
    public RawImage thumbnailLoading;
    [Tooltip("Mettiamo un texture con alpha che copre lo schermo, per fare l'effetto tipo che la polaroid viene messa verso l'occhio per vederla meglio")]
    public GameObject sfondoNero;

    [Header("Variabili")]
    [ReadOnly]
    public bool isPronto;
    [ReadOnly]
    public actionPolaroid mostraShare = actionPolaroid.chiusa;

    private AnimatedClip clip;
    private TipoMano tipoMano;
    private Skin skin;

    /// <summary>
    /// Opens the polaroid on the clip of the match just played.
    /// </summary>
    public void Apri()
    {
        mostraShare = actionPolaroid.aperta;
        gameObject.SetActive(true);
        Play(ShareManager.Instance.FineRegistrazionePartita());
    }

    public void Chiudi()
    {
        mostraShare = actionPolaroid.chiusa;
        Resetta();
        gameObject.SetActive(false);
    }

    public void Inizializza(TipoMano tipo, Skin skin)
    {
        this.tipoMano = tipo;
        this.skin = skin;
    }

    /// <summary>
    /// Opens the polaroid while ShareManager records the new hand; the clip comes back through Play.
    /// </summary>
    public void RenderizzaPolaroid()
    {
        mostraShare = actionPolaroid.aperta;
        gameObject.SetActive(true);
        ShareManager.Instance.RegistraClipMano(skin, tipoMano, this);
    }

    /// <summary>
    /// Keeps the clip so a later Condividi exports the same clip that the player is showing, and
    /// gives the polaroid its ready look.
    /// </summary>
    public void Play(AnimatedClip clip)
    {
        this.clip = clip;
        clipPlayer.Play(clip);
        spinnerLoading.SetActive(false);
        isPronto = true;
        bottone.GetComponent<Image>().color = Color.white;
        scrittaShare.color = coloreScrittaShareAttiva;
    }

    public void Condividi()
    {
        // Export starts before Resetta clears the clip, so this order must stay.
        ShareManager.Instance.EsportaGif(this.clip);
        Resetta();
    }

    /// <summary>
    /// Returns the polaroid to its not-ready look: black button, disabled text colour, no
    /// thumbnail.
    /// </summary>
    public void Resetta()
    {
        if(sfondoNero != null)
            sfondoNero.SetActive(false);

        this.clip = null;
        isPronto = false;
        thumbnailLoading.texture = null;
        thumbnailLoading.gameObject.SetActive(false);
        bottone.GetComponent<Image>().color = Color.black;
        scrittaShare.color = coloreScrittaShareDisattiva;
    }

    private void OnEnable()
    {
        // Shows the dark backdrop and spinner each time the polaroid appears; the backdrop is
        // optional and may be unassigned.
        if (sfondoNero != null)
            sfondoNero.SetActive(true);

        spinnerLoading.SetActive(true);
    }
    private void OnDisable()
    {
        if (sfondoNero != null)
            sfondoNero.SetActive(false);
    }
}
