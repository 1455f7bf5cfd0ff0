/*
 * Shows and hides a menu by driving the Transizione components on its own object and below it
 * together. Imposta must run first to gather them, otherwise transizioni keeps what the inspector
 * holds. The own transition appears first and disappears last.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SettingMenu : MonoBehaviour
{
	public Transizione transizionePersonale;

	[ButtonInspector]
	[SerializeField]
	private bool inspector_bottone_7;

	public List<Transizione> transizioni;

	public void Imposta()
	{
		// Takes the object's own transition and every other one below it.
		if (this.transizionePersonale == null) this.transizionePersonale = this.GetComponent<Transizione>();
		// Passing true also collects transitions on inactive children.
		this.transizioni = new List<Transizione>(this.GetComponentsInChildren<Transizione>(true));
		// The search includes this object, so its own transition is taken out of the list.
		this.transizioni.Remove(this.transizionePersonale);
	}

	public void AppariCallback()
	{
		if (this.transizionePersonale != null) this.transizionePersonale.Appari();
		foreach (Transizione transizione in this.transizioni) transizione.Appari();
	}

	public void ScompariCallback()
	{
		foreach (Transizione transizione in this.transizioni) transizione.Scompari();
		if (this.transizionePersonale != null) this.transizionePersonale.Scompari();
	}
}
