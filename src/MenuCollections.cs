using System.Collections.Generic;
using System.Collections;
using TMPro;
using UnityEngine;

public partial class MenuCollections : MenuInterfaccia
{
    [Header("Select Left Right")]
    public Transizione viewSelectLeftRight;
    public TMP_Text scrittaManiCollezionateSinistra;
    public TMP_Text scrittaManiCollezionateDestra;

    public TipoMano tipoMano;
    public Transform posizioneManoDestra;
    public Transform posizioneManoSinistra;
    public GameObject prefabManoSelezioneDirezione;

    private ManoGrafica manoSinistra;
    private ManoGrafica manoDestra;

    private bool isSelezionandoMano;

    [Header("Select Hand")]
    public Transizione viewSelectHand;

    public GestoreCarosello carosello;
    public GameObject prefabSchedaCarosello;
    public StringaTradotta stringaTradottaLeft;
    public StringaTradotta stringaTradottaRight;

    public TMP_Text scrittaTitolo;
    public BloccoDescrizioneMano bloccoDescrizioneMano;
    public SchedaCaroselloCollection[] listaSchede;

    private bool isTornandoViewLeftRight;
    private bool caroselloInizializzato;

    /// <summary>
    /// Order matters: the selection hands must exist before the carousel and before the equip
    /// calls, which write to manoDestra and manoSinistra.
    /// </summary>
    public override void Start()
    {
	base.Start();

	CreaManiSelezioneDirezione();
	CreaCarosello();
	EquipaggiaMano((int)Controller.Instance.salvataggio.manoDestraEquipaggiata);		//Equipaggia mano di destra
	// The left hand's skin is passed negated and less one, so that skin 0 is negative too, because
	// EquipaggiaMano sends negative values to the left hand and non-negative ones to the right.
	EquipaggiaMano(-(int)Controller.Instance.salvataggio.manoSinistraEquipaggiata - 1);	//Equipaggia mano di sinistra
	int manoScelta = PlayerPrefs.GetInt("ManoSceltaFantasma", 0);
	// A stored 0 selects fantasma; any other value, including the -1 written for moro, selects
	// moro.
	ManoSelezionata((manoScelta == 0 ? TipoMano.Sinistra : TipoMano.Destra));
	//Questa MUST BE, prima la destra poi la sinistra, su certe cose fa affidamento
    }

    private void CreaManiSelezioneDirezione()
    {
	GameObject gameObjectManoDestra = Instantiate(prefabManoSelezioneDirezione, posizioneManoDestra.position, Quaternion.Euler(-90, 0, 0), transform);
	manoDestra = gameObjectManoDestra.GetComponent<ManoGrafica>();
	manoDestra.tipo = TipoMano.Destra;
	ElementoManoSelezioneDirezione elementoDestra = manoDestra.gameObject.AddComponent<ElementoManoSelezioneDirezione>();
	elementoDestra.Inizializza(this, TipoMano.Destra);
	manoDestra.gameObject.SetActive(true);

	GameObject gameObjectManoSinistra = Instantiate(prefabManoSelezioneDirezione, posizioneManoSinistra.position, Quaternion.Euler(-90, 180, 0), transform);
	manoSinistra = gameObjectManoSinistra.GetComponent<ManoGrafica>();
	manoSinistra.tipo = TipoMano.Sinistra;
	ElementoManoSelezioneDirezione elementoSinistra = manoSinistra.gameObject.AddComponent<ElementoManoSelezioneDirezione>();
	elementoSinistra.Inizializza(this, TipoMano.Sinistra);
	manoSinistra.gameObject.SetActive(true);
    }

    //Crea schede carosello in stato bloccato
    private void CreaCarosello()
    {
	scrittaManiCollezionateSinistra.text = Resources.Load<StringaTradotta>("Traduzioni/MenuCollection").GetStringaTradotta() + " " + Controller.Instance.salvataggio.ContaManiPossedute();

	// One card per skin; the loop index starts at -1, so the card at slot i + 1 gets skin number
	// i + 1.
	listaSchede = new SchedaCaroselloCollection[System.Enum.GetValues(typeof(Skin)).Length];
	for (int i = -1; i < listaSchede.Length - 1; i++)
	{
	    GameObject scheda = Instantiate(prefabSchedaCarosello);
	    scheda.name = "SchedaCarosello" + (i + 2);
	    scheda.GetComponent<RectTransform>().localEulerAngles = new Vector3(0.0f, 0.0f, 90.0f);
	    scheda.transform.localScale = new Vector3(scheda.transform.localScale.x * 1.5f, scheda.transform.localScale.y * 1.5f, scheda.transform.localScale.z);
	    carosello.AggiungiScheda(scheda);
	    listaSchede[i + 1] = scheda.GetComponent<SchedaCaroselloCollection>();
	    listaSchede[i + 1].Inizializza(this, (Skin)(i + 1), Controller.Instance.salvataggio.IsManoPosseduta((Skin)(i + 1), tipoMano), tipoMano);
	}
	// Cards are created in the locked state and only receive real content once a hand type has
	// been chosen.
	carosello.CreaCarosello();
    }

    private void EquipaggiaMano(int skin)
    {
	Debug.Log("Skin: " + skin);
	// Zero and positive values equip the right hand; negative values are flipped back (-1 is skin
	// 0) and equip the left hand.
	if (skin >= 0)
	{
	    ManoGrafica mano = manoDestra;
	    mano.skin = (Skin)skin;
	    mano.Inizializza(mano.skin);
	}
	else if (skin < 0)
	{
	    ManoGrafica mano = manoSinistra;
	    skin = -skin - 1;
	    mano.skin = (Skin)skin;
	    mano.Inizializza(mano.skin);
	}
    }

    public void ManoSelezionata(TipoMano tipoMano)
    {
	StartCoroutine(ManoSelezionataCoroutine(tipoMano));
    }

    private IEnumerator ManoSelezionataCoroutine(TipoMano tipoMano)
    {
	// Runs the full transition on the first call, and on a choice from the hand selection, even
	// when the hand type is unchanged; the carousel is still built once.
	if (this.tipoMano != tipoMano || !caroselloInizializzato || isSelezionandoMano)
	{
	    this.tipoMano = tipoMano;
	    DaSelezioneManiACarosello(tipoMano);
	    viewSelectHand.Scompari(false);
	    // Waits for the exit animation to finish before swapping views, so the hands do not vanish
	    // mid-animation.
	    yield return new WaitForSeconds(viewSelectHand.animazioneUscita.TempoAnimazioneTotale());
	    manoSinistra.gameObject.SetActive(false);
	    manoDestra.gameObject.SetActive(false);
	    viewSelectHand.gameObject.SetActive(false);
	    viewSelectLeftRight.gameObject.SetActive(true);
	    // One frame passes after reactivating the view before its enter animation is started.
	    yield return null;
	    viewSelectLeftRight.Appari();
	    isSelezionandoMano = false;

	    scrittaTitolo.text = Resources.Load<StringaTradotta>("Traduzioni/MenuCollection").GetStringaTradotta() + ": " + (tipoMano == TipoMano.Sinistra ? stringaTradottaLeft : stringaTradottaRight).GetStringaTradotta();
	    bloccoDescrizioneMano.gameObject.SetActive(false);
	    yield return null;
	    // The first carousel entry is removed one frame after the title is updated.
	    if (!caroselloInizializzato)
		carosello.EliminaIndice(0);

	    yield return new WaitForSeconds(1.0f);

	    // The per-card refresh is skipped on the first pass; until then the cards keep what
	    // CreaCarosello gave them.
	    if (caroselloInizializzato)
	    {
		// Every card is shown again for the chosen hand type, locked when the save does not hold
		// that hand.
		for (int i = 0; i < listaSchede.Length; i++)
		{
		    listaSchede[i].Inizializza(this, listaSchede[i].skin, Controller.Instance.salvataggio.IsManoPosseduta(listaSchede[i].skin, tipoMano), tipoMano);
		}
	    }
	    caroselloInizializzato = true;

	}
	else
	{
	    ElementoInFocus(default(Skin), tipoMano);
	    TornaAllaSelezioneLeftRight();
	}
    }

    /// <summary>
    /// Puts the focused skin's attributes on the right preview hand and shows how many of that skin
    /// have been collected.
    /// </summary>
    public void ElementoInFocus(Skin skin, TipoMano tipoMano)
    {
	manoDestra.skin = skin;
	manoDestra.Inizializza(skin);
	bloccoDescrizioneMano.Imposta(skin, tipoMano);
	scrittaManiCollezionateDestra.text = Resources.Load<StringaTradotta>("Traduzioni/MenuCollection").GetStringaTradotta() + " " + Controller.Instance.salvataggio.ContaManiPossedute(tipoMano);
    }

    public void TornaAllaSelezioneLeftRight()
    {
	StartCoroutine(TornaAllaSelezioneLeftRightCoroutine());
    }

    private IEnumerator TornaAllaSelezioneLeftRightCoroutine()
    {
	// This guard drops repeated calls while a return transition is already in progress.
	if (!isTornandoViewLeftRight)
	{
	    isTornandoViewLeftRight = true;
	    viewSelectLeftRight.Scompari(false);
	    yield return new WaitForSeconds(viewSelectLeftRight.animazioneUscita.TempoAnimazioneTotale());
	    viewSelectLeftRight.gameObject.SetActive(false);
	    viewSelectHand.gameObject.SetActive(true);
	    yield return null;
	    viewSelectHand.Appari();
	    isSelezionandoMano = true;
	    // Waits 0.2 s after the view enters before the hands are reactivated and reskinned.
	    yield return new WaitForSeconds(0.2f);
	    manoSinistra.gameObject.SetActive(true);
	    manoDestra.gameObject.SetActive(true);
	    bloccoDescrizioneMano.gameObject.SetActive(true);
	    isTornandoViewLeftRight = false;
	}
    }

    private void DaSelezioneManiACarosello(TipoMano tipoMano)
    {
	// Stores 0 for fantasma and -1 for moro; Start reads 0 as fantasma and anything else as moro.
	if (tipoMano == TipoMano.Sinistra)
	    PlayerPrefs.SetInt("ManoSceltaFantasma", 0);
	else if (tipoMano == TipoMano.Destra)
	    PlayerPrefs.SetInt("ManoSceltaFantasma", -1);

	// Re-equips the saved skin only if that hand already has a sprite.
	if (tipoMano == TipoMano.Sinistra && manoSinistra.scriptSkin != null)
	    EquipaggiaMano(-(int)Controller.Instance.salvataggio.manoSinistraEquipaggiata - 1);            //Equipaggio vecchia mano fantasma
	else if (tipoMano == TipoMano.Destra && manoDestra.scriptSkin != null)
	    EquipaggiaMano((int)Controller.Instance.salvataggio.manoDestraEquipaggiata);           //Equipaggio vecchia mano morta
    }

    /// <summary>
    /// Fantasma (left) is saved as the left hand and moro (right) as the right hand, as Start
    /// reads them back.
    /// </summary>
    public void SelezionaSkin(Skin skin)
    {
	if (tipoMano == TipoMano.Sinistra)
	    Controller.Instance.salvataggio.manoSinistraEquipaggiata = skin;
	else
	    Controller.Instance.salvataggio.manoDestraEquipaggiata = skin;
	Controller.Instance.Salva();
    }
}
