using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A pop-up notice that slides in and then leaves after its duration.
/// </summary>
public class Toast : MonoBehaviour
{
	public TMP_Text scritta;

	public TMP_Text scrittaIcona;

	public Image icona;

	public RectTransform myRectTransform;

	[ReadOnly]
	public bool isAttivo;

	private float durata;

	private Coroutine coroutineAppari;

	private Tween tweenMovimento;

	/// <summary>
	/// Holds a TipoToast value. It sets the direction the notice moves.
	/// </summary>
	private TipoToast direzione;

	private Controller controller;

	/// <summary>
	/// Counts up each frame in Update and is compared with durata.
	/// </summary>
	private float timerVita;

	/// <summary>
	/// Set by the Controller to send the notice away before its time is up.
	/// </summary>
	[HideInInspector]
	public bool faiScadereIlToast;

	/// <summary>
	/// Seconds the notice takes to slide in or out.
	/// </summary>
	private const float durataMovimento = 0.3f;

	/// <summary>
	/// durata defaults to 3 seconds of display.
	/// </summary>
	public void Inizializza(DatiToast datiToast, TipoToast direzione, Controller controller, float durata = 3f)
	{
		this.controller = controller;
		this.direzione = direzione;
		this.durata = durata;
		this.timerVita = 0f;
		this.faiScadereIlToast = false;
		this.scritta.text = datiToast.scritta.GetStringaTradotta();
		this.icona.sprite = datiToast.icona;
		this.icona.gameObject.SetActive(datiToast.icona != null);
		if (datiToast.suonoToast != null && AudioManager.Instance != null) AudioManager.Instance.Play(datiToast.suonoToast);
		this.Appari();
	}

	private void Update()
	{
		if (!this.isAttivo) return;
		this.timerVita += Time.deltaTime;
		if (this.faiScadereIlToast || this.timerVita >= this.durata) this.Scompari();
	}

	/// <summary>
	/// Unity calls OnDisable when the object is deactivated or destroyed, so a running tween or
	/// coroutine must end here, not at the end of its animation.
	/// </summary>
	private void OnDisable()
	{
		if (this.tweenMovimento != null) LorrariaTween.Cancella(this.tweenMovimento);
		this.tweenMovimento = null;
		if (this.coroutineAppari != null) this.StopCoroutine(this.coroutineAppari);
		this.coroutineAppari = null;
		this.isAttivo = false;
		this.faiScadereIlToast = false;
	}

	private void Appari()
	{
		// Alto hangs from the top edge of the screen and slides down; Basso stands on the bottom
		// edge and slides up.
		float bordo = this.direzione == TipoToast.Alto ? 1f : 0f;
		this.myRectTransform.anchorMin = new Vector2(this.myRectTransform.anchorMin.x, bordo);
		this.myRectTransform.anchorMax = new Vector2(this.myRectTransform.anchorMax.x, bordo);
		this.myRectTransform.pivot = new Vector2(this.myRectTransform.pivot.x, bordo);
		this.myRectTransform.anchoredPosition = this.PosizioneFuori();
		this.gameObject.SetActive(true);
		this.isAttivo = true;
		this.Muovi(new Vector2(this.myRectTransform.anchoredPosition.x, 0f), null);
	}

	/// <summary>
	/// Just beyond the edge of the screen the notice enters from.
	/// </summary>
	private Vector2 PosizioneFuori()
	{
		float altezza = this.myRectTransform.rect.height;
		return new Vector2(this.myRectTransform.anchoredPosition.x, this.direzione == TipoToast.Alto ? altezza : -altezza);
	}

	private void Muovi(Vector2 destinazione, Action callback)
	{
		if (this.tweenMovimento != null) LorrariaTween.Cancella(this.tweenMovimento);
		this.tweenMovimento = LorrariaTween.Valore(this.gameObject, this.myRectTransform.anchoredPosition, destinazione, durataMovimento)
			.SetOnUpdate((Vector2 posizione) => this.myRectTransform.anchoredPosition = posizione)
			.SetOnComplete(() => { this.myRectTransform.anchoredPosition = destinazione; callback?.Invoke(); });
	}

	public void Scompari()
	{
		// Deactivating the notice gives it back to the Controller's pool.
		this.isAttivo = false;
		this.Muovi(this.PosizioneFuori(), () => this.gameObject.SetActive(false));
	}
}
