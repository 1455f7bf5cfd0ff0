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
	EquipaggiaMano(PlayerPrefs.GetInt("maniMorteDestra", 0));		//Equipaggia mano di destra
	// The left hand's skin is passed negated, because EquipaggiaMano sends negative values to the
	// left hand and non-negative ones to the right.
	EquipaggiaMano(-PlayerPrefs.GetInt("maniMorteSinistra", 0));	//Equipaggia mano di sinistra
	int manoScelta = PlayerPrefs.GetInt("ManoSceltaFantasma", 0);
	// A stored 0 selects fantasma; any other value, including the -1 written for moro, selects
	// moro.
	ManoSelezionata((manoScelta == 0 ? TipoMano.fantasma : TipoMano.moro));
	//Questa MUST BE, prima la destra poi la sinistra, su certe cose fa affidamento
    }

    private void CreaManiSelezioneDirezione()
    {
	GameObject gameObjectManoDestra = (GameObject)Instantiate(prefabManoSelezioneDirezione, posizioneManoDestra.position, Quaternion.Euler(-90, 0, 0), transform);
	// A negated skin count is passed to the right preview hand, following the same negative-value
	// convention EquipaggiaMano uses.
	gameObjectManoDestra.GetComponent<ManoGrafica>().EquipaggiaSkinAnimata(-(Resources.Load("Prefabs/ManeLanciate/ManoMorta") as GameObject).GetComponent<ManaMorta>().prefabPerArchivi.GetComponent<ManoGrafica>().skinsAnimate.Count);
	manoDestra = gameObjectManoDestra.GetComponent<ManoGrafica>();
	ElementoManoSelezioneDirezione elementoDestra = manoDestra.gameObject.AddComponent<ElementoManoSelezioneDirezione>();
	elementoDestra.Inizializza(this, TipoMano.moro);
	manoDestra.Attiva();

	GameObject gameObjectManoSinistra = (GameObject)Instantiate(prefabManoSelezioneDirezione, posizioneManoSinistra.position, Quaternion.Euler(-90, 180, 0), transform);
	gameObjectManoSinistra.GetComponent<ManoGrafica>().EquipaggiaSkinAnimata(-1);
	manoSinistra = gameObjectManoSinistra.GetComponent<ManoGrafica>();
	ElementoManoSelezioneDirezione elementoSinistra = manoSinistra.gameObject.AddComponent<ElementoManoSelezioneDirezione>();
	elementoSinistra.Inizializza(this, TipoMano.fantasma);
	manoSinistra.Attiva();
    }

    //Crea schede carosello in stato bloccato
    private void CreaCarosello()
    {
	// One is subtracted from the collected count before it is displayed.
	scrittaManiCollezionateSinistra.text = Stringhe.GetStringa("CollectionsMenu_ScrittaCollezionate") + " " + (PlayerPrefs.GetInt("maniCollezionate", 0) - 1);
	string percorsoSkins = "Sprites/Mani/" + tipoMano + "/Skins/";

	// One card per skin entry; the loop index starts at -1, so the card at slot i + 1 gets skin
	// number (i + 2) * 3, e.g. 3, 6, 9 and so on.
	listaSchede = new SchedaCaroselloCollection[(tipoMano == TipoMano.fantasma ? GestoreGestiSblocco.instance.skinManoFantasma.Length : GestoreGestiSblocco.instance.skinManoMoro.Length)];
	for (int i = -1; i < (tipoMano == TipoMano.fantasma ? GestoreGestiSblocco.instance.skinManoFantasma.Length - 1 : GestoreGestiSblocco.instance.skinManoMoro.Length - 1); i++)
	{
	    GameObject stile = MenuCarosello.CreaEAssegnaScheda(prefabSchedaCarosello, "SchedaCarosello" + (i + 2), "0",
						(isSelezionandoMano ? Resources.Load<Sprite>(percorsoSkins + "Full" + ((i + 2) * 3).ToString()) : Resources.Load<Sprite>(percorsoSkins + "Full" + ((i + 2) * 3))), null, TipoElemento.Stile);
	    stile.GetComponent<RectTransform>().localEulerAngles = new Vector3(0.0f, 0.0f, 90.0f);
	    stile.transform.localScale = new Vector3(stile.transform.localScale.x * 1.5f, stile.transform.localScale.y * 1.5f, stile.transform.localScale.z);
	    carosello.AggiungiScheda(stile);
	    listaSchede[i + 1] = stile.GetComponent<SchedaCaroselloCollection>();
	    listaSchede[i + 1].Inizializza(this, new Skin((i + 2) * 3), tipoMano, PlayerPrefs.GetInt("maniComprate_" + (tipoMano == TipoMano.fantasma ? "fantasma" : "moro") +
			(i + 2) * 3, 0) == 1);
	}
	// Cards are created in the locked state and only receive real content once a hand type has
	// been chosen.
	carosello.CreaCarosello();
    }

    private void EquipaggiaMano(int skin)
    {
	Debug.Log("Skin: " + skin);
	// Zero and positive values equip the right hand; negative values are flipped and equip the
	// left hand.
	if (skin >= 0)
	{
	    ManoGrafica mano = manoDestra;
	    mano.EquipaggiaSkinAnimata(skin);
	}
	else if (skin < 0)
	{
	    ManoGrafica mano = manoSinistra;
	    skin = -skin;
	    mano.EquipaggiaSkinAnimata(skin);
	}
    }

    public void ManoSelezionata(TipoMano tipoMano)
    {
	StartCoroutine(ManoSelezionataCoroutine(tipoMano));
    }

    private IEnumerator ManoSelezionataCoroutine(TipoMano tipoMano)
    {
	// Runs the full transition on the first call even when the hand type is unchanged, so the
	// carousel is built once.
	if (this.tipoMano != tipoMano || !caroselloInizializzato)
	{
	    this.tipoMano = tipoMano;
	    DaSelezioneManiACarosello(tipoMano);
	    viewSelectHand.Esci();
	    // Waits for the exit animation to finish before swapping views, so the hands do not vanish
	    // mid-animation.
	    yield return new WaitForSeconds(viewSelectHand.durataAnimazione);
	    manoSinistra.EsciDallaPosizione();
	    manoDestra.EsciDallaPosizione();
	    viewSelectHand.gameObject.SetActive(false);
	    viewSelectLeftRight.gameObject.SetActive(true);
	    // One frame passes after reactivating the view before its enter animation is started.
	    yield return null;
	    viewSelectLeftRight.Entra();
	    isSelezionandoMano = false;

	    scrittaTitolo.text = Stringhe.GetStringa("MenuTitolo_Collections") + ": " + Stringhe.GetStringa("BlackMarket_tab_" + (tipoMano == TipoMano.fantasma ? "fantasma" : "moro"));
	    bloccoDescrizioneMano.Esci(viewSelectLeftRight.durataAnimazione);
	    yield return null;
	    // The first carousel entry is removed one frame after the title is updated.
	    carosello.EliminaIndice(0);

	    yield return new WaitForSeconds(1.0f);

	    string percorsoSkins = "Sprites/Mani/" + tipoMano + "/Skins/";
	    int countNumeroManiCollezionate = 0;

	    // The per-card refresh is skipped on the first pass; until then the cards keep what
	    // CreaCarosello gave them.
	    if (caroselloInizializzato)
	    {
		// Loops over skin ids in steps of one, three ids per card; each card is addressed as (i -
		// 1) / 3 and (i - 1) / 3 + 1.
		for (int i = 0; i < (tipoMano == TipoMano.fantasma ? GestoreGestiSblocco.instance.skinManoFantasma.Length - 1 : GestoreGestiSblocco.instance.skinManoMoro.Length - 1) * 3; i++)
		{
		    if (PlayerPrefs.GetInt("maniComprate_" + (tipoMano == TipoMano.fantasma ? "fantasma" : "moro") + (i + 1), 0) == 1)
			countNumeroManiCollezionate++;
		    else
		    {
			if (isSelezionandoMano)
			    listaSchede[(i - 1) / 3].imageSkin.sprite = Resources.Load<Sprite>(percorsoSkins + "Full" + (i + 1).ToString());
			else
			    listaSchede[(i - 1) / 3].imageSkin.sprite = Resources.Load<Sprite>(percorsoSkins + "Full" + (i + 2).ToString());
			listaSchede[(i - 1) / 3].fantasmaBloccato.sprite = listaSchede[(i - 1) / 3].imageSkin.sprite;
			listaSchede[(i - 1) / 3].isBloccato = true;
		    }

		    if (isSelezionandoMano)
		    {
			listaSchede[((i - 1) / 3) + 1].skin = new Skin(i + 1);
			listaSchede[((i - 1) / 3) + 1].sfondoRareness.color = new Color(1.0f, 1.0f, 1.0f, 0.2f);
		    }
		    else
		    {
			listaSchede[((i - 1) / 3) + 1].skin = new Skin(i + 2);
			listaSchede[((i - 1) / 3) + 1].sfondoRareness.color = new Color(1.0f, 1.0f, 1.0f, 255.0f / 285.0f);
		    }

		    if (!isSelezionandoMano && PlayerPrefs.GetInt("maniComprate_" + (tipoMano == TipoMano.fantasma ? "fantasma" : "moro") + (i + 2), 0) == 1)
		    {
			listaSchede[((i - 1) / 3) + 1].compratoInForzaEConAssetSbagliato = false;
		    }
		    else
		    {
			listaSchede[((i - 1) / 3) + 1].compratoInForzaEConAssetSbagliato = true;
		    }

		    // While selecting a hand, every id writes a count; otherwise the ids where (i + 1) % 3
		    // == 1 clear the count text.
		    if (isSelezionandoMano || (!isSelezionandoMano && (i + 1) % 3 != 1))
		    {
			// An owned skin shows the collected-number string; an unowned one shows the lock
			// character followed by its unlock counter.
			listaSchede[((i - 1) / 3) + 1].conteggioSchedaCarosello.text = PlayerPrefs.GetInt("maniComprate_" + (tipoMano == TipoMano.fantasma ? "fantasma" : "moro") + (i + 1), 0) == 1 ? Stringhe.GetStringa("ManiCollezionateNumero").Replace("{NUM}", PlayerPrefs.GetInt("maniComprate_" + (tipoMano == TipoMano.fantasma ? "fantasma" : "moro") + (i + 1), 0) + "") : "" + ((char)Costanti.locchettoChar) + PlayerPrefs.GetInt("maniLockeratePerSblocco_" + (tipoMano == TipoMano.fantasma ? "fantasma" : "moro") + (i + 1), 0);
			listaSchede[((i - 1) / 3) + 1].isNumero = true;
		    }
		    else
		    {
			listaSchede[((i - 1) / 3) + 1].conteggioSchedaCarosello.text = "";
			listaSchede[((i - 1) / 3) + 1].isNumero = false;
		    }

		    // The unlock icon is shown only on ids where (i + 1) % 3 == 1, excluding i == 0, and
		    // it displays the running collected count.
		    if (i == 0 || (i + 1) % 3 != 1)
		    {
			listaSchede[((i - 1) / 3) + 1].sbloccoIcona.SetActive(false);
		    }
		    else
		    {
			listaSchede[((i - 1) / 3) + 1].sbloccoIcona.SetActive(true);
			listaSchede[((i - 1) / 3) + 1].sbloccoIcona.transform.GetChild(0).GetComponent<TMP_Text>().text = "" + countNumeroManiCollezionate;
			listaSchede[((i - 1) / 3) + 1].sbloccoIcona.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite =
				isSelezionandoMano ? tipoMano == TipoMano.fantasma ? GestoreGestiSblocco.instance.simboloManoFantasma[(i - 1) / 3] : GestoreGestiSblocco.instance.simboloManoMoro[(i - 1) / 3]
							: PlayerPrefs.GetInt("maniComprate_" + (tipoMano == TipoMano.fantasma ? "fantasma" : "moro") + (i), 0) == 1 ? Resources.Load<Sprite>(percorsoSkins + "Icon" + (i + 1)) : Resources.Load<Sprite>(percorsoSkins + "Icon" + (i + 2));
			listaSchede[((i - 1) / 3) + 1].apiu = isSelezionandoMano ? tipoMano == TipoMano.fantasma ? GestoreGestiSblocco.instance.skinManoFantasma[(i - 1) / 3 + 1] : GestoreGestiSblocco.instance
						.skinManoMoro[(i - 1) / 3 + 1]
					: PlayerPrefs.GetInt("maniComprate_" + (tipoMano == TipoMano.fantasma ? "fantasma" : "moro") + (i), 0) == 1 ? ((tipoMano == TipoMano.fantasma ? GestoreGestiSblocco.instance.skinManoFantasma[(i)] : GestoreGestiSblocco.instance.skinManoMoro[(i)]).GetComponent<SkinMano>().skinManoAttributi as SkinManoAttributi_Default).arrayImmaginiFingersBroken
					: ((tipoMano == TipoMano.fantasma ? GestoreGestiSblocco.instance.skinManoFantasma[(i + 1)] : GestoreGestiSblocco.instance.skinManoMoro[(i + 1)]).GetComponent<SkinMano>().skinManoAttributi as SkinManoAttributi_Default).arrayImmaginiFingersBroken;

			if (isSelezionandoMano && PlayerPrefs.GetInt("maniComprate_" + (tipoMano == TipoMano.fantasma ? "fantasma" : "moro") + (i + 1), 0) == 0)
			    listaSchede[((i - 1) / 3) + 1].apiu = isSelezionandoMano ? tipoMano == TipoMano.fantasma ? GestoreGestiSblocco.instance.skinManoFantasma[(i - 1) / 3 + 1] : GestoreGestiSblocco.instance
						.skinManoMoro[(i - 1) / 3 + 1]
					: ((tipoMano == TipoMano.fantasma ? GestoreGestiSblocco.instance.skinManoFantasma[(i)] : GestoreGestiSblocco.instance.skinManoMoro[(i)]).GetComponent<SkinMano>().skinManoAttributi as SkinManoAttributi_Default).arrayImmaginiFingersBroken;

			// When the collected count reaches i + 2, the finger sprites switch to skin i's own
			// art.
			if (isSelezionandoMano && countNumeroManiCollezionate == i + 2)
			    listaSchede[((i - 1) / 3) + 1].apiu = ((tipoMano == TipoMano.fantasma ? GestoreGestiSblocco.instance.skinManoFantasma[(i)] : GestoreGestiSblocco.instance.skinManoMoro[(i)]).GetComponent<SkinMano>().skinManoAttributi as SkinManoAttributi_Default).arrayImmaginiFingersBroken;
		    }

		}

	    }
	    caroselloInizializzato = true;

	}
	else
	{
	    ElementoInFocus(new Skin(), isSelezionandoMano ? TipoMano.moro : TipoMano.fantasma);
	    TornaAllaSelezioneLeftRight();
	}
    }

    /// <summary>
    /// Puts the focused skin's attributes on the right preview hand and shows how many of that skin
    /// have been collected.
    /// </summary>
    public void ElementoInFocus(Skin skin, TipoMano tipoMano)
    {
	manoDestra.AssegnaSkinAttributi(skin.Attributi(tipoMano));
	scrittaManiCollezionateDestra.text = Stringhe.GetStringa("CollectionsMenu_ScrittaCollezionate") + " " + ControllaManiCollezionate(tipoMano, skin.skin);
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
	    viewSelectLeftRight.Esci();
	    yield return new WaitForSeconds(viewSelectLeftRight.durataAnimazione);
	    viewSelectLeftRight.gameObject.SetActive(false);
	    viewSelectHand.gameObject.SetActive(true);
	    yield return null;
	    viewSelectHand.Entra();
	    isSelezionandoMano = true;
	    // Waits 0.2 s after the view enters before the hands are reactivated and reskinned.
	    yield return new WaitForSeconds(0.2f);
	    manoSinistra.Attiva();
	    manoSinistra.EquipaggiaSkinAnimata(-1);
	    manoDestra.Attiva();
	    manoDestra.EquipaggiaSkinAnimata(-(Resources.Load("Prefabs/ManeLanciate/ManoMorta") as GameObject).GetComponent<ManaMorta>().prefabPerArchivi.GetComponent<ManoGrafica>().skinsAnimate.Count);
	    bloccoDescrizioneMano.Entra(viewSelectLeftRight.durataAnimazione);
	    isTornandoViewLeftRight = false;
	}
    }

    private void DaSelezioneManiACarosello(TipoMano tipoMano)
    {
	// Stores 0 for fantasma and -1 for moro; Start reads 0 as fantasma and anything else as moro.
	if (tipoMano == TipoMano.fantasma)
	    PlayerPrefs.SetInt("ManoSceltaFantasma", 0);
	else if (tipoMano == TipoMano.moro)
	    PlayerPrefs.SetInt("ManoSceltaFantasma", -1);

	// Re-equips the saved skin only if that hand already has a sprite.
	if (tipoMano == TipoMano.fantasma && manoSinistra.rendererGrafica.sprite != null)
	    EquipaggiaMano(-PlayerPrefs.GetInt("maniMorteSinistra", 0));            //Equipaggio vecchia mano fantasma
	else if (tipoMano == TipoMano.moro && manoDestra.rendererGrafica.sprite != null)
	    EquipaggiaMano(PlayerPrefs.GetInt("maniMorteDestra", 0));           //Equipaggio vecchia mano morta
    }

    /// <summary>
    /// Fantasma saves to the left-hand key and moro to the right-hand key, matching the keys Start
    /// reads back.
    /// </summary>
    public void SelezionaSkin(Skin skin)
    {
	if (tipoMano == TipoMano.fantasma)
	    PlayerPrefs.SetInt("maniMorteSinistra", skin.skin);
	else
	    PlayerPrefs.SetInt("maniMorteDestra", skin.skin);
    }
}
