using TMPro;
using UnityEngine;

/// <summary>
/// Carousel card for one story level: shows its number and rating, lock state, and plays a particle
/// burst and sound when it takes focus.
/// </summary>
public class SchedaCaroselloStory : ElementoCarosello
{

    public TMP_Text scritta;
    public Bottone bottone;
    public SpriteRenderer sfondo;
    public Color coloreBloccato;
    public GameObject[] stelline;
    public GameObject iconaPlay;
    public GameObject lucchetto;
    public float distanzaStelline;
    public GameObject diamante;
    public AudioClip suonoCambiaElemento;


    private MenuStory menu;
    private int numeroLivello;
    [HideInInspector] public int numeroScheda;
    public Livello datiLivello;

    /// <summary>
    /// numeroLivello is zero-based; the label shows it plus one, so index 0 reads "1. ", and
    /// numeroScheda is that same one-based number. A tap on the card in focus plays its level, on
    /// another card brings it into focus.
    /// </summary>
    public void Inizializza(MenuStory menu, Livello livello, ProgressoLivello progressoLivello, bool bloccato, int numeroLivello, bool livelloDaGiocare = false)
    {
	this.menu = menu;
	this.numeroLivello = numeroLivello;
	this.numeroScheda = numeroLivello + 1;
	this.datiLivello = livello;
	//Setta testo
	string testo = "" + (numeroLivello + 1) + ". ";

	// A null progress leaves the label as the bare number with no rating symbols.
	if (progressoLivello != null)
	{
	    // One, two and three stars append as many star characters; the perfect value 4 appends a
	    // single diamond character instead of stars.
	    switch (progressoLivello.stelline)
	    {
		case 0:
		    break;
		case 1:
		    testo += ((char)Costanti.simboloStellaChar).ToString();
		    break;
		case 2:
		    testo += ((char)Costanti.simboloStellaChar).ToString() + ((char)Costanti.simboloStellaChar).ToString();
		    break;
		case 3:
		    testo += ((char)Costanti.simboloStellaChar).ToString() + ((char)Costanti.simboloStellaChar).ToString() + ((char)Costanti.simboloStellaChar).ToString();
		    break;
		case 4:
		    testo += ((char)Costanti.simboloDiamanteChar).ToString();
		    break;
	    }
	}
	scritta.text = testo;
	lucchetto.SetActive(bloccato);
	iconaPlay.SetActive(!bloccato);
	// SetLocked only recolours the background when locking, so unlocking an already locked card
	// keeps the locked colour.
	SetLocked(bloccato);

	//diamante
	if (diamante != null)
	    diamante.SetActive((livello.name == "Story Man 16"));

	bottone.callback.onTap.AddRuntimeListener(delegate
	{
	    if (isInFocus) Controller.Instance.CaricaLivelloInRam(datiLivello.name);
	    else menu.SchedaCaroselloPremuta(numeroScheda);
	});
    }

    /// <summary>
    /// Locking disables the button and tints the background with coloreBloccato; passing false
    /// never restores the original colour.
    /// </summary>
    public void SetLocked(bool valore)
    {
	if (valore) bottone.DisattivaInterazione(); else bottone.AttivaInterazione();
	if (valore)
	    sfondo.color = coloreBloccato;
    }

    public override void FocusElemento(bool primaAccensione = true)
    {
	base.FocusElemento(primaAccensione);
	bottone.EntraInFocus();
	menu.SchedaCaroselloInFocus(numeroScheda);
	// The effect only plays while the game is in the menu state, so cards focused during other
	// states stay silent.
	if (suonoCambiaElemento != null && ControllerMenu.Instance.tipoMenuAttivo == TipoMenu.Story)
	{
	    var p = Controller.Instance.particleGridCarosello;
	    p.gameObject.SetActive(true);
	    // With primaAccensione true, the particles and the sound both wait 0.3 s so they start
	    // together; false starts them at once.
	    p.startDelay = primaAccensione ? 0.3f : 0.0f;
	    p.transform.position = gameObject.transform.position;
	    p.Play();
	    void SuonaCambioElemento(AudioSource sorgente) => sorgente.PlayOneShot(suonoCambiaElemento);
	    // The sound goes through the background music source as a one-shot, so it mixes over the
	    // music instead of replacing it.
	    LorrariaTween.DelayedCall(gameObject, () => SuonaCambioElemento(MusicManager.Instance.audioSource), primaAccensione ? 0.3f : 0.0f);
	}

	//Stelline
	for (int i = 0; i < stelline.Length; i++)
	{
	    if (stelline[i] != null)
	    {
		// Stars are spread symmetrically around the centre: index 0 at -distanzaStelline, 1 at 0,
		// 2 at +distanzaStelline.
		stelline[i].transform.localPosition = new Vector3((i - 1) * distanzaStelline, stelline[i].transform.localPosition.y, stelline[i].transform.localPosition.z);
	    }
	}
    }

    public override void UnfocusElemento(bool primaAccensione = true)
    {
	base.UnfocusElemento(primaAccensione);
	bottone.EsciDaFocus();
    }
}
