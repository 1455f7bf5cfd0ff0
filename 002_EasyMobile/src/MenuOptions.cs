using System.Collections.Generic;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using EasyMobile;

public class MenuOptions : MenuInterfaccia
{
    [Header("Audio")]
    public AudioClip suonoVolumeCambiato;
    public GameObject bottoneLogin;
    public GameObject bottoneSignOut;
    public GameObject bottoneCaricaDalCloud;
    public DatiToast toastLoginFallito;
    public DatiToast toastLoginEffettuato;
    public DatiToast toastLogoutEffettuato;
    public DatiToast toastSalvataggioCaricato;

    [Header("Sliders")]
    public Slider sliderVolume;
    public Slider sliderMusica;
    public Slider sliderRisoluzione;

    public Toggle toggleVibrazione;
    public Toggle toggleBatterySave;

    private bool isLoading;

    private OpzioniManager opzioniManager;

    /// <summary>
    /// Closing is ignored while a login, logout or cloud load is running.
    /// </summary>
    public override void Chiudi()
    {
	if (!isLoading)
	    base.Chiudi();
    }


    public override void Start()
    {
	base.Start();
	isLoading = false;
	opzioniManager = GetComponent<OpzioniManager>();

	if (Social.instance != null)
	{
	    // A local save recovered earlier also switches on the logged-in buttons; the isLogged
	    // check right after then sets the final button state.
	    if (Social.instance.recuperoSalvataggioLocale())
		CallbackLoggedIn();
	    if (Social.instance.isLogged)
	    {
		CallbackLoggedIn();
	    }
	    else
		CallbackLoggedOut();
	}
	else
	{
	    CallbackLoggedOut();
	}

	ImpostaSlider();
    }

    private void ImpostaSlider()
    {
	sliderVolume.value = PlayerPrefs.GetFloat("Volume", 1.0f);
	sliderMusica.value = PlayerPrefs.GetFloat("MusicaVolume", 1.0f);
	sliderRisoluzione.value = PlayerPrefs.GetInt("Risoluzione", 1);
	// Vibration counts as on unless the stored style is exactly -1; the default 0 means on.
	toggleVibrazione.isOn = PlayerPrefs.GetInt("stileVibrazioneAttuale", 0) != -1 ? true : false;
	toggleBatterySave.isOn = PlayerPrefs.GetInt("BatterySave", 0) == 0 ? false : true;
    }

    private void CallbackLoggedIn()
    {
	bottoneLogin.gameObject.SetActive(false);
	bottoneSignOut.gameObject.SetActive(true);
	bottoneCaricaDalCloud.gameObject.SetActive(true);
    }

    private void CallbackLoggedOut()
    {
	bottoneLogin.gameObject.SetActive(true);
	bottoneSignOut.gameObject.SetActive(false);
	bottoneCaricaDalCloud.gameObject.SetActive(false);
    }

    public void BottoneLoginPremuto()
    {
	StartCoroutine(LoginCoroutine());
    }

    private IEnumerator LoginCoroutine()
    {
	isLoading = true;
	// The login callback resets isLoading whether it succeeds or fails; without that, the menu
	// could never be closed again.
	StartCoroutine(Social.instance.LogIn(esito =>
	{
	    if (esito)
	    {
		CallbackLoggedIn();
		toastLoginEffettuato.BottoneCliccato();
	    }
	    else
	    {
		toastLoginFallito.BottoneCliccato();
	    }
	    isLoading = false;
	}));
	yield return null;
    }

    public void BottoneSignOutPremuto()
    {
	StartCoroutine(LogoutCoroutine());
    }

    private IEnumerator LogoutCoroutine()
    {
	isLoading = true;
	Social.instance.LogOut(esito =>
	{
	    if (esito)
	    {
		CallbackLoggedOut();
		toastLogoutEffettuato.BottoneCliccato();
	    }
	    else
	    {
		// A failed logout reuses the login-failed toast.
		toastLoginFallito.BottoneCliccato();
	    }
	    isLoading = false;
	});
	yield return null;
    }

    public void BottoneCaricaDalCloudPremuto()
    {
	StartCoroutine(CoroutineCaricaDalCloud());
    }

    private IEnumerator CoroutineCaricaDalCloud()
    {
	isLoading = true;
	bool salvataggioCloudLetto = false;
	StartCoroutine(Social.instance.ReadSavedGame(Stringhe.CaricamentoFile, 30,
	savedGame =>
	{
	    StartCoroutine(Social.instance.LoadBytesFromSavedGame(savedGame,
			(salvataggioInByte) =>
			{
			    Controller.SalvataggioClimbTheLadder salvataggioCloud = (Controller.SalvataggioClimbTheLadder)Utility.StreamToBinarySave(salvataggioInByte);

			    // When the check returns 2 or more, riddle keys 0 and 1 are marked as won before
			    // the restore.
			    if (Utility.ProveAltamenteProbabili() >= 2)
			    {
				PlayerPrefs.SetInt("hoVintoIndovino0", 1);
				PlayerPrefs.SetInt("hoVintoIndovino1", 1);
			    }

			    PlayerPrefs.SetInt("MorteTry", salvataggioCloud.morteTry);
			    PlayerPrefs.SetInt("Stella", salvataggioCloud.stella);

			    PlayerPrefs.SetInt("SelectedLevel", salvataggioCloud.selectedLevel);
			    PlayerPrefs.SetInt("maniMorteDestra", salvataggioCloud.maniMorteDestra);
			    PlayerPrefs.SetInt("maniMorteSinistra", salvataggioCloud.maniMorteSinistra);
			    PlayerPrefs.SetInt("ManoSceltaFantasma", salvataggioCloud.manoSceltaFantasma);

			    PlayerPrefs.SetInt("maniCollezionate", salvataggioCloud.maniCollezionate);
			    PlayerPrefs.SetInt("SkinScelta", salvataggioCloud.skinScelta);

			    ArcadeManager.setArcadeActive(salvataggioCloud.arcadeMode);
			    ArcadeManager.setMaxArcadeScore(salvataggioCloud.maxScoreArcade);

			    StartCoroutine(Social.instance.CallbackIan(ok =>
			    {

				// Uses the play time stored with the cloud save when it is above 0.1 s; otherwise
				// it uses the local downloadable time times 10.
				bool risultatoSalvataggio = salvataggioCloud.SalvaSuProgressoCompleto((savedGame.TotalTimePlayed.TotalSeconds > 0.1) ? (int)savedGame.TotalTimePlayed.TotalSeconds : (int)PlayerPrefs.GetInt("TempoTotaleScaricabile", 0) * 10) && ok;

				if (risultatoSalvataggio)
				{
				    toastSalvataggioCaricato.BottoneCliccato();
				    foreach (GameObject go in GestoreGestiSblocco.instance.omini)
				    {
					// Unlocks every level whose threshold is strictly below the restored death
					// progress, then writes that progress for each level.
					if (salvataggioCloud.progressoMorte > go.GetComponent<Livello>().progressoMortePerSblocco)
					{
					    GestoreGestiSblocco.SbloccaLivello(go.GetComponent<Livello>());
					}
					PlayerPrefs.SetFloat("progressoMorte_" + go.name, salvataggioCloud.progressoMorte);
				    }
				    // The start screen is rebuilt only after a successful restore.
				    StartController.instance.Inizializza();
				}
				else
				{
				    toastLoginFallito.BottoneCliccato();
				}

				isLoading = false;
				salvataggioCloudLetto = true;
			    }));
			}
		));
	},

	(savedGame, salvataggioInByte, stringaErrore) =>
	{
	    toastLoginFallito.BottoneCliccato();
	    isLoading = false;
	    salvataggioCloudLetto = true;
	}
	));
	// The coroutine stays alive until either the success path or the error callback sets the flag.
	while(!salvataggioCloudLetto)
	    yield return null;
    }

    public void ToggleVibrazione(bool valore)
    {
	opzioniManager.ToggleVibrazione(valore);
    }

    public void ToggleBatterySave(bool valore)
    {
	opzioniManager.ToggleBatterySave(valore);
    }

    public void SliderVolume(float valore)
    {
	opzioniManager.SliderVolume(valore);
    }

    public void SliderMusica(float valore)
    {
	opzioniManager.SliderMusica(valore);
    }

    public void SliderRisoluzione(float valore)
    {
	opzioniManager.SliderRisoluzione(valore);
    }

    public void BottoneCheckMyGames()
    {
	Utility.OpenLinkJSPlugin(Link.RALNEMEX_GAMES);
    }

}
