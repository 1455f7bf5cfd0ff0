using System.Collections.Generic;
using System.Collections;
using EasyMobile;
using UnityEngine;

public class MenuMain : MenuInterfaccia
{
    public GestoreCarosello carosello;
    public GameObject prefabScheda;

    public List<DatiSchedaCaroselloMain> datiSchedeCarosello = new List<DatiSchedaCaroselloMain>();

    public DatiToast toastEsci;
    private bool isToastEsciAttivo;

    private Coroutine coroutineEsci;

    /// <summary>
    /// Badges are refreshed before entry, then OnEnable runs by hand so its checks also happen on
    /// re-entry.
    /// </summary>
    public override void Entra([System.Runtime.InteropServices.OptionalAttribute] MenuInterfaccia menuChiamante)
    {
	ImpostaNotifiche();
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
	if (Controller.instance != null)
	    if (GestoreGestiSblocco.instance != null)
		if (Controller.instance.gameState == Controller.GameState.Menu)
		{
		    bool newAchievements = PlayerPrefs.GetInt("NewAchievements", 0) == 1;
		    bool newIndovinelli = false;
		    // Any of the first ten riddle keys still at 0 counts as something new.
		    for (int i = 0; i < 10; i++)
			if (PlayerPrefs.GetInt("hoVintoIndovino" + i, 0) == 0)
			    newIndovinelli = true;

		    if (newAchievements || newIndovinelli || PlayerPrefs.GetInt("cosmeticiSbloccatiConNotifica", 0) == 0 || PlayerPrefs.GetInt("timerStoryObliviousConNotifica", 0) == 0)
			ImpostaNotifiche();
		    else
		    {
			// Slots 3 and 5 are hidden only when every condition is false; otherwise
			// ImpostaNotifiche decides per slot.
			datiSchedeCarosello[3].notifica.SetActive(false);
			datiSchedeCarosello[5].notifica.SetActive(false);
		    }
		    if (MyAds.instance != null)
			MyAds.instance.ShowBanner();

		}
    }


    /// <summary>
    /// The list needs at least six entries, because indices 1, 2, 3 and 5 are read directly.
    /// </summary>
    public override void Start()
    {
	datiSchedeCarosello[1].mostraNotifica = true;
	datiSchedeCarosello[2].mostraNotifica = true;
	datiSchedeCarosello[3].mostraNotifica = true;
	datiSchedeCarosello[5].mostraNotifica = true;
	foreach (DatiSchedaCaroselloMain dato in datiSchedeCarosello)
	{

	    GameObject schedaMainMenu = Instantiate(prefabScheda);
	    schedaMainMenu.GetComponent<LogicheSchedaMainMenu>().Inizializza(this, dato);
	    carosello.AggiungiScheda(schedaMainMenu);
	}
	carosello.CreaCarosello();
	base.Start();

    }

    public bool ControllaNotifica(DatiSchedaCaroselloMain dati)
    {
	switch (dati.tipoMenu)
	{
	    case TipoMenu.MenuCollections:
		return PlayerPrefs.GetInt("maniCollezionateConNotifica", 0) == 0;
	    case TipoMenu.MenuAchievements:
		bool newAchievements = PlayerPrefs.GetInt("NewAchievements", 0) == 1;
		bool newIndovinelli = false;
		for (int i = 0; i < 10; i++)
		    if (PlayerPrefs.GetInt("hoVintoIndovino" + i, 0) == 0)
			newIndovinelli = true;
		return newAchievements || newIndovinelli;
	    case TipoMenu.MenuOptions:
		return PlayerPrefs.GetInt("cosmeticiSbloccatiConNotifica", 0) == 0;
	    case TipoMenu.MenuStory:
		return PlayerPrefs.GetInt("timerStoryObliviousConNotifica", 0) == 0;
	    default:
		break;
	}
	return false;
    }

    public void ImpostaNotifiche()
    {
	// Slot 3 is set twice; only the second call, which includes the riddles, has any effect.
	datiSchedeCarosello[3].notifica.SetActive(PlayerPrefs.GetInt("NewAchievements", 0) == 1);
	bool newIndovinelli = false;
	for (int i = 0; i < 10; i++)
	    if (PlayerPrefs.GetInt("hoVintoIndovino" + i, 0) == 0)
		newIndovinelli = true;
	datiSchedeCarosello[3].notifica.SetActive(PlayerPrefs.GetInt("NewAchievements", 0) == 1 || newIndovinelli);
	datiSchedeCarosello[5].notifica.SetActive(PlayerPrefs.GetInt("cosmeticiSbloccatiConNotifica", 0) == 0);
	datiSchedeCarosello[1].notifica.SetActive(PlayerPrefs.GetInt("timerStoryObliviousConNotifica", 0) == 0);
    }


    public void SchedaCaroselloPremuta(TipoMenu menuDestinazione, bool aspettaCheSiaUscito = false)
    {
	MenuInterfaccia m;
	switch (menuDestinazione)
	{
	    case TipoMenu.MenuStory:
		m = Controller.instance.menuStory;
		break;
	    case TipoMenu.MenuArcade:
		m = Controller.instance.menuArcade;
		break;
	    // MenuInfinite and unknown types return without navigating anywhere.
	    case TipoMenu.MenuInfinite:
		return;
	    case TipoMenu.MenuCollections:
		m = Controller.instance.menuCollections;
		break;
	    case TipoMenu.MenuOptions:
		m = Controller.instance.menuOptions;
		break;
	    case TipoMenu.MenuLeaderboard:
		m = Controller.instance.menuLeaderboard;
		break;
	    case TipoMenu.MenuCredits:
		m = Controller.instance.menuCredits;
		break;
	    default:
		return;
	}
	Menu(m, aspettaCheSiaUscito);
    }

    public void PremiTastoBack()
    {
	// The first back press shows a toast and arms quitting; a second press after the coroutine
	// finishes quits the app.
	if (isToastEsciAttivo)
	    Application.Quit();
	else
	{
	    toastEsci.BottoneCliccato();
	    coroutineEsci = StartCoroutine(EsciCoroutine());
	}
    }

    private IEnumerator EsciCoroutine()
    {
	// Arming waits until StartController exists and is enabled, then another 0.1 s, so one tap
	// cannot count as two presses.
	yield return new WaitUntil(() => StartController.instance != null && StartController.instance.enabled);
	yield return new WaitForSeconds(0.1f);
	isToastEsciAttivo = true;
    }

}
