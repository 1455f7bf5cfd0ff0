using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PrezzoLocalizzato : MonoBehaviour
{
	[Header("ID del prodotto")]
	public string idProdotto;
	[Header("Delay prima di prendere il prezzo")]
	public float delayEsecuzione;
	[Header("Mettere a TRUE se vuoi che si avvii anche al reset dell'oggetto")]
	public bool onEnable;

	[SerializeField]
	private Scritta scritta;

	public UnityEvent<string> callbackSuccesso;

	//CACHING//
	private bool inizializzato = false;

	//GESTORI//
	private IAPManager controllerIAP;

	IEnumerator Start()
	{
		// When onEnable is true, Start does nothing; OnEnable handles the first fetch and every
		// later re-enable, and delayEsecuzione is ignored.
		if (!onEnable)
		{
			if (delayEsecuzione > 0)
				yield return new WaitForSeconds(delayEsecuzione);

			PrendiPrezzo();
		}
	}

	private void OnEnable()
	{
		if (onEnable)
			PrendiPrezzo();
	}

	private void PrendiPrezzo()
	{
		// With onEnable set, OnEnable runs before Start, so references are fetched lazily on the
		// first price request instead of in Start.
		if (!inizializzato)
			PrendiReferences();

		if (scritta != null)
			scritta.text = controllerIAP.GetPrice(idProdotto);
		// The callback fires even when no Scritta is found, so listeners get the price without a
		// text component.
		callbackSuccesso?.Invoke(controllerIAP.GetPrice(idProdotto));
	}

	private void PrendiReferences()
	{
		if (scritta == null)
		{
			// Only looks on this object when nothing was assigned in the inspector.
			TryGetComponent(out scritta);
		}

		controllerIAP = IAPManager.Instance;
		inizializzato = true;
	}

	/// <summary>
	/// Reset to default values.
	/// </summary>
	private void Reset()
	{
		PrendiReferences();
	}

	/// <summary>
	/// This function is called when the script is loaded or a value is changed in the inspector (Called in the editor only).
	/// </summary>
	private void OnValidate()
	{
		// Also runs in the editor, so the Scritta reference is filled in before play.
		PrendiReferences();
	}
}
