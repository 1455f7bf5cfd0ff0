using System;
using System.Collections.Generic;
using Il2CppDummyDll;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows and hides the settings menu through Transizione components.
/// </summary>
public class SettingMenu : MonoBehaviour
{
	[FieldOffset(Offset = "0xC")]
	public Transizione transizionePersonale;

	[FieldOffset(Offset = "0x10")]
	[Attribute(Name = "ButtonInspector", RVA = "0x276294", Offset = "0x276294")]
	[SerializeField]
	private bool inspector_bottone_7;

	/// <summary>
	/// Extra transitions besides transizionePersonale.
	/// </summary>
	[FieldOffset(Offset = "0x14")]
	public List<Transizione> transizioni;

	[Address(RVA = "0x49C808", Offset = "0x49C808", VA = "0x49C808")]
	public void Imposta()
	{
		// Takes the object's own transition and every other one below it.
		if (this.transizionePersonale == null) this.transizionePersonale = this.GetComponent<Transizione>();
		this.transizioni = new List<Transizione>(this.GetComponentsInChildren<Transizione>(true));
		this.transizioni.Remove(this.transizionePersonale);
	}

	/// <summary>
	/// Public, with no parameters, so it can be wired as a callback on an event.
	/// </summary>
	[Address(RVA = "0x49CDD4", Offset = "0x49CDD4", VA = "0x49CDD4")]
	public void AppariCallback()
	{
		if (this.transizionePersonale != null) this.transizionePersonale.Appari();
		foreach (Transizione transizione in this.transizioni) transizione.Appari();
	}

	[Address(RVA = "0x49CE90", Offset = "0x49CE90", VA = "0x49CE90")]
	public void ScompariCallback()
	{
		foreach (Transizione transizione in this.transizioni) transizione.Scompari();
		if (this.transizionePersonale != null) this.transizionePersonale.Scompari();
	}
}
