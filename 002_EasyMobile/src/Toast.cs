using System;
using Il2CppDummyDll;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A pop-up notice that slides in and then leaves after its duration.
/// </summary>
public class Toast : MonoBehaviour
{
	[FieldOffset(Offset = "0xC")]
	public TMP_Text scritta;

	[FieldOffset(Offset = "0x10")]
	public TMP_Text scrittaIcona;

	[FieldOffset(Offset = "0x14")]
	public Image icona;

	[FieldOffset(Offset = "0x18")]
	public RectTransform myRectTransform;

	[FieldOffset(Offset = "0x1C")]
	[Attribute(Name = "ReadOnly", RVA = "0x276374", Offset = "0x276374")]
	public bool isAttivo;

	[FieldOffset(Offset = "0x20")]
	private float durata;

	[FieldOffset(Offset = "0x24")]
	private Coroutine coroutineAppari;

	[FieldOffset(Offset = "0x28")]
	private Tween tweenMovimento;

	/// <summary>
	/// Holds a TipoToast value. It sets the direction the notice moves.
	/// </summary>
	[FieldOffset(Offset = "0x2C")]
	private TipoToast direzione;

	[FieldOffset(Offset = "0x30")]
	private Controller controller;

	/// <summary>
	/// Counts up each frame in Update and is compared with durata.
	/// </summary>
	[FieldOffset(Offset = "0x34")]
	private float timerVita;

	/// <summary>
	/// durata defaults to 3 seconds of display.
	/// </summary>
	[Address(RVA = "0x4A29E0", Offset = "0x4A29E0", VA = "0x4A29E0")]
	public void Inizializza(DatiToast datiToast, TipoToast direzione, Controller controller, float durata = 3f)
	{
	}

	[Address(RVA = "0x4A2E50", Offset = "0x4A2E50", VA = "0x4A2E50")]
	private void Update()
	{
	}

	/// <summary>
	/// Unity calls OnDisable when the object is deactivated or destroyed, so a running tween or
	/// coroutine must end here, not at the end of its animation.
	/// </summary>
	[Address(RVA = "0x4A2FE8", Offset = "0x4A2FE8", VA = "0x4A2FE8")]
	private void OnDisable()
	{
	}

	[Address(RVA = "0x4A2E14", Offset = "0x4A2E14", VA = "0x4A2E14")]
	private void Appari()
	{
	}

	[Address(RVA = "0x4A2EAC", Offset = "0x4A2EAC", VA = "0x4A2EAC")]
	public void Scompari()
	{
	}
}
