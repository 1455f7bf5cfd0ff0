/*
 * Shows one tutorial step: translated text, a finger animation and the allowed moves. In wait mode
 * tapping stays off until the player's queued command matches one listed in the step, then that
 * command is processed and the panel hides. The skip button ends any wait.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class Tutorial : MonoBehaviour
{
	public ControllerLivello controllerLivello;

	public TMP_Text scritta;

	public Animator animazione;

	public CanvasGroup canvasGroup;

	public Button bottoneSkipTutorial;

	public Transizione transizione;

	public void Appari(DatiTutorial dati)
	{
		StartCoroutine(CoroutineAppari(dati));
	}

	private IEnumerator CoroutineAppari(DatiTutorial dati)
	{
		scritta.text = dati.scritta.GetStringaTradotta();
		// The trigger name is the text form of animazioneDito, so Animator triggers must carry
		// those names.
		animazione.SetTrigger(dati.animazioneDito.ToString());

		canvasGroup.alpha = 1f;
		canvasGroup.blocksRaycasts = true;
		transizione.Appari();

		Giocatore giocatore = controllerLivello.giocatore;
		giocatore.mosseConsentite = dati.mosseConsentite;

		// In attesa il giocatore è fermo: il comando arriva in coda e fa proseguire solo se è tra quelli richiesti.
		if (dati.modalitaAttesa)
		{
			giocatore.SetCanTap(false);

			// Checked every frame; IndexOf is 0 or more only when the queued command appears in
			// comandoPerProseguire.
			yield return new WaitUntil(() => System.Array.IndexOf(dati.comandoPerProseguire, giocatore.comandoInCoda) >= 0);

			giocatore.SetCanTap(true);
			giocatore.ControllaComandoInCoda();

			Scompari();
		}
	}

	public void BottoneSkipPremuto()
	{
		// Ends the wait so it never hides the panel later or processes the queued command.
		StopAllCoroutines();
		controllerLivello.giocatore.SetCanTap(true);
		Scompari();
	}

	public void Scompari()
	{
		canvasGroup.alpha = 0f;
		canvasGroup.blocksRaycasts = false;
		transizione.Scompari();
	}
}
