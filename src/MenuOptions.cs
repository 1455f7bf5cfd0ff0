/*
 * Start copies the current settings from OpzioniManager into the sliders and toggles, and shows
 * either the login button or the sign-out and cloud-load buttons, by the social manager's login
 * state. Each control's handler writes its value straight back to OpzioniManager. Login, sign-out
 * and cloud load run as coroutines that set isLoading until their result callback returns, and
 * Chiudi is ignored meanwhile so the menu cannot close in the middle of one.
 */
using System.Collections.Generic;
using System.Collections;
using System.Text;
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

    public override void Chiudi()
    {
	// While isLoading is set, a close request is dropped, not queued.
	if (!isLoading)
	    base.Chiudi();
    }


    public override void Start()
    {
	base.Start();
	isLoading = false;
	opzioniManager = OpzioniManager.Instance;

	// A missing EasyMobileProManager is handled as logged out, so only the login button shows.
	if (EasyMobileProManager.Instance != null)
	{
	    if (EasyMobileProManager.Instance.isLoggedIn)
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

	// Setting a Slider value or Toggle state fires its change handler, which writes the same value
	// back to OpzioniManager.
	ImpostaSlider();
    }

    private void ImpostaSlider()
    {
	sliderVolume.value = opzioniManager.opzioniAudio.volume;
	sliderMusica.value = opzioniManager.opzioniAudio.volumeMusica;
	sliderRisoluzione.value = opzioniManager.opzioniGrafiche.renderScale;
	toggleVibrazione.isOn = opzioniManager.opzioniVarie.vibrazione;
	// Battery save is on while the frame rate is held below 60.
	toggleBatterySave.isOn = opzioniManager.opzioniGrafiche.fpsMassimi < 60;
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
	// With no social manager in the scene the login fails at once, and the menu can still close.
	if (EasyMobileProManager.Instance == null)
	{
	    Controller.Instance.Toast(toastLoginFallito);
	    yield break;
	}
	isLoading = true;
	// The login runs as its own coroutine; this one ends after a frame, and isLoading is cleared
	// only when the result callback fires, on success or failure.
	StartCoroutine(EasyMobileProManager.Instance.LogIn(esito =>
	{
	    if (esito)
	    {
		CallbackLoggedIn();
		Controller.Instance.Toast(toastLoginEffettuato);
	    }
	    else
	    {
		Controller.Instance.Toast(toastLoginFallito);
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
	// A failed sign-out reuses the login-failed toast and leaves the buttons as they were.
	EasyMobileProManager.Instance.SignOut(esito =>
	{
	    if (esito)
	    {
		CallbackLoggedOut();
		Controller.Instance.Toast(toastLogoutEffettuato);
	    }
	    else
	    {
		Controller.Instance.Toast(toastLoginFallito);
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
	// Set by whichever callback ends the attempt, so the loop below keeps this coroutine alive
	// until the open or the read has finished.
	bool salvataggioCloudLetto = false;
	EasyMobileProManager.Instance.ApriSalvataggioCloud(Controller.Instance.nomeSalvataggioCloud,
	(savedGame, erroreApertura) =>
	{
	    if (!string.IsNullOrEmpty(erroreApertura))
	    {
		Controller.Instance.Toast(toastLoginFallito);
		isLoading = false;
		salvataggioCloudLetto = true;
		return;
	    }
	    EasyMobileProManager.Instance.LeggiSalvataggioCloud(savedGame,
	    (salvataggioLetto, salvataggioInByte, stringaErrore) =>
	    {
		// The cloud copy is the save's JSON that Controller.Salva uploads; Carica keeps it only
		// when it is not older than the save on the phone.
		if (string.IsNullOrEmpty(stringaErrore) && salvataggioInByte.Length > 0)
		{
		    Controller.SalvataggioClimbTheLadder salvataggioCloud = JsonUtility.FromJson<Controller.SalvataggioClimbTheLadder>(Encoding.UTF8.GetString(salvataggioInByte));
		    Controller.Instance.Carica(salvataggioCloud);
		    Controller.Instance.Salva(false);
		    // The success toast needs the active save to compare equal to the cloud copy just
		    // read; otherwise the failure toast shows.
		    Controller.Instance.Toast(Controller.Instance.salvataggio == salvataggioCloud ? toastSalvataggioCaricato : toastLoginFallito);
		}
		else
		{
		    Controller.Instance.Toast(toastLoginFallito);
		}
		isLoading = false;
		salvataggioCloudLetto = true;
	    });
	});
	while(!salvataggioCloudLetto)
	    yield return null;
    }

    public void ToggleVibrazione(bool valore)
    {
	opzioniManager.SetVibrazione(valore);
    }

    public void ToggleBatterySave(bool valore)
    {
	// Battery save caps the frame rate at 30 and off restores 60, matching the below-60 test in
	// ImpostaSlider.
	opzioniManager.SetFpsMassimi(valore ? 30 : 60);
    }

    public void SliderVolume(float valore)
    {
	opzioniManager.SetVolumeGlobale(valore);
    }

    public void SliderMusica(float valore)
    {
	opzioniManager.SetVolumeMusica(valore);
    }

    public void SliderRisoluzione(float valore)
    {
	opzioniManager.SetRenderScale(valore);
    }

    public void BottoneCheckMyGames()
    {
	// Leaves the game for the store's developer page.
	Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
    }

}
