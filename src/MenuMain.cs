/*
 * Start builds one main-menu carousel card per entry of datiSchedeCarosello, and the cards'
 * notification dots follow PlayerPrefs flags, refreshed by ImpostaNotifiche and OnEnable when the
 * menu is entered. ControllaNotifica answers the same flags for a single card's destination. The
 * back key works in two presses: the first shows an exit toast and arms quitting after 0.1 s, and
 * the next press quits; Esci disarms it.
 */
using System.Collections.Generic;
using System.Collections;
using EasyMobile;
using UnityEngine;

public class MenuMain : MenuInterfaccia
{
    public GestoreCarosello carosello;
    public GameObject prefabScheda;

    public List<DatiSchedaCaroselloMain> datiSchedeCarosello = new List<DatiSchedaCaroselloMain>();

    private List<SchedaCaroselloMain> schede = new List<SchedaCaroselloMain>();

    public DatiToast toastEsci;
    private bool isToastEsciAttivo;

    private Coroutine coroutineEsci;

    public override void Entra([System.Runtime.InteropServices.OptionalAttribute] MenuInterfaccia menuChiamante)
    {
	ImpostaNotifiche();
	// OnEnable is called by hand so the dots are checked again on each entry, not only when the
	// object is enabled.
	OnEnable();
	base.Entra(menuChiamante);
    }


    public override void Esci(bool distruggiAllUscita = true)
    {
	base.Esci(distruggiAllUscita);
	isToastEsciAttivo = false;
    }


    private void OnEnable()
    {
	// Before Start has built the cards the list is empty and nothing is set, so the first enable
	// does nothing.
	if (Controller.Instance != null)
	    if (this.schede.Count > 0)
		{
		    bool newAchievements = PlayerPrefs.GetInt("NewAchievements", 0) == 1;
		    bool newIndovinelli = false;
		    for (int i = 0; i < 10; i++)
			if (PlayerPrefs.GetInt("hoVintoIndovino" + i, 0) == 0)
			    newIndovinelli = true;

		    // Any pending flag redoes every dot; with none, only cards 3 and 5 are cleared.
		    if (newAchievements || newIndovinelli || PlayerPrefs.GetInt("cosmeticiSbloccatiConNotifica", 0) == 0 || PlayerPrefs.GetInt("timerStoryObliviousConNotifica", 0) == 0)
			ImpostaNotifiche();
		    else
		    {
			schede[3].SetNotifica(false);
			schede[5].SetNotifica(false);
		    }
		}
    }


    public override void Start()
    {
	// Cards 1, 2, 3 and 5 start with a dot; ImpostaNotifiche and OnEnable index schede[1], [3] and
	// [5], so the list needs at least six entries.
	datiSchedeCarosello[1].mostraNotifica = true;
	datiSchedeCarosello[2].mostraNotifica = true;
	datiSchedeCarosello[3].mostraNotifica = true;
	datiSchedeCarosello[5].mostraNotifica = true;
	foreach (DatiSchedaCaroselloMain dato in datiSchedeCarosello)
	{

	    GameObject schedaMainMenu = Instantiate(prefabScheda);
	    SchedaCaroselloMain scheda = schedaMainMenu.GetComponentInChildren<SchedaCaroselloMain>(true);
	    scheda.Inizializza(this, dato, dato.mostraNotifica);
	    this.schede.Add(scheda);
	    carosello.AggiungiScheda(schedaMainMenu);
	}
	carosello.CreaCarosello();
	base.Start();

    }

    public bool ControllaNotifica(DatiSchedaCaroselloMain dati)
    {
	switch (dati.destinazione)
	{
	    case TipoMenu.Collection:
		return PlayerPrefs.GetInt("maniCollezionateConNotifica", 0) == 0;
	    case TipoMenu.Achievement:
		bool newAchievements = PlayerPrefs.GetInt("NewAchievements", 0) == 1;
		bool newIndovinelli = false;
		// Riddles count as new while any of the ten hoVintoIndovino flags is still 0.
		for (int i = 0; i < 10; i++)
		    if (PlayerPrefs.GetInt("hoVintoIndovino" + i, 0) == 0)
			newIndovinelli = true;
		return newAchievements || newIndovinelli;
	    case TipoMenu.Options:
		return PlayerPrefs.GetInt("cosmeticiSbloccatiConNotifica", 0) == 0;
	    case TipoMenu.Story:
		return PlayerPrefs.GetInt("timerStoryObliviousConNotifica", 0) == 0;
	    default:
		break;
	}
	// Destinations other than these four never show a dot.
	return false;
    }

    public void ImpostaNotifiche()
    {
	schede[3].SetNotifica(PlayerPrefs.GetInt("NewAchievements", 0) == 1);
	bool newIndovinelli = false;
	for (int i = 0; i < 10; i++)
	    if (PlayerPrefs.GetInt("hoVintoIndovino" + i, 0) == 0)
		newIndovinelli = true;
	schede[3].SetNotifica(PlayerPrefs.GetInt("NewAchievements", 0) == 1 || newIndovinelli);
	schede[5].SetNotifica(PlayerPrefs.GetInt("cosmeticiSbloccatiConNotifica", 0) == 0);
	schede[1].SetNotifica(PlayerPrefs.GetInt("timerStoryObliviousConNotifica", 0) == 0);
    }


    public void SchedaCaroselloPremuta(TipoMenu menuDestinazione, bool aspettaCheSiaUscito = false)
    {
	ControllerMenu.Instance.CambiaMenu(menuDestinazione, aspettaCheSiaUscito);
    }

    public void PremiTastoBack()
    {
	// Once armed, the flag stays set until Esci clears it, so any later back press quits.
	if (isToastEsciAttivo)
	    Application.Quit();
	else
	{
	    Controller.Instance.Toast(toastEsci);
	    coroutineEsci = StartCoroutine(EsciCoroutine());
	}
    }

    private IEnumerator EsciCoroutine()
    {
	// Arming waits another 0.1 s, so one tap cannot count as two presses.
	yield return new WaitForSeconds(0.1f);
	isToastEsciAttivo = true;
    }

}
