using System;
using System.Collections;
using Il2CppDummyDll;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a tutorial hint that the player can skip.
/// </summary>
public partial class Tutorial : MonoBehaviour
{
	[FieldOffset(Offset = "0xC")]
	[Attribute(Name = "HeaderAttribute", RVA = "0x276384", Offset = "0x276384")]
	public ControllerLivello controllerLivello;

	[FieldOffset(Offset = "0x10")]
	public TMP_Text scritta;

	[FieldOffset(Offset = "0x14")]
	public Animator animazione;

	/// <summary>
	/// A CanvasGroup sets alpha and input blocking for the whole panel at once.
	/// </summary>
	[FieldOffset(Offset = "0x18")]
	public CanvasGroup canvasGroup;

	[FieldOffset(Offset = "0x1C")]
	public Button bottoneSkipTutorial;

	[FieldOffset(Offset = "0x20")]
	public Transizione transizione;

	/// <summary>
	/// Public entry point that starts CoroutineAppari with the given data.
	/// </summary>
	[Address(RVA = "0x4A8F68", Offset = "0x4A8F68", VA = "0x4A8F68")]
	public void Appari(DatiTutorial dati)
	{
		StartCoroutine(CoroutineAppari(dati));
	}

	[Address(RVA = "0x4A8FB4", Offset = "0x4A8FB4", VA = "0x4A8FB4")]
	[Attribute(Name = "IteratorStateMachineAttribute", RVA = "0x281780", Offset = "0x281780")]
	private IEnumerator CoroutineAppari(DatiTutorial dati)
	{
		scritta.text = dati.scritta.GetStringaTradotta();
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

			yield return new WaitUntil(() => System.Array.IndexOf(dati.comandoPerProseguire, giocatore.comandoInCoda) >= 0);

			giocatore.SetCanTap(true);
			giocatore.ControllaComandoInCoda();

			Scompari();
		}
	}

	/// <summary>
	/// Handler for bottoneSkipTutorial. It takes no parameters so it can be wired to the Button's
	/// onClick.
	/// </summary>
	[Address(RVA = "0x4A906C", Offset = "0x4A906C", VA = "0x4A906C")]
	public void BottoneSkipPremuto()
	{
		StopAllCoroutines();
		controllerLivello.giocatore.SetCanTap(true);
		Scompari();
	}

	[Address(RVA = "0x4A9098", Offset = "0x4A9098", VA = "0x4A9098")]
	public void Scompari()
	{
		canvasGroup.alpha = 0f;
		canvasGroup.blocksRaycasts = false;
		transizione.Scompari();
	}
}
