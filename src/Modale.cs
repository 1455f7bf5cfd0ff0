/*
 * Fills a dialog's icon and four translated texts from a DatiModale, and shows or hides the dialog
 * by activating its object. The data can be set in the inspector and applied on Start, or it can
 * be passed in. Data passed in replaces the stored data, so the ImpostaModale overload without
 * arguments reuses it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Modale : MonoBehaviour {

	public bool impostaOnStart;
	public DatiModale datiModale;
	[ButtonInspector("ImpostaModaleEditor", "REIMPOSTA MODALE")][SerializeField] private bool inspector_bottone_20;
	[Header("TESTI")]
	public TMP_Text scrittaTitolo;
	public TMP_Text scrittaSottotitolo;
	public TMP_Text scrittaBottoneSi;
	public TMP_Text scrittaBottoneNo;
	public Image iconaSi;

	private void Start() {
		if (impostaOnStart) {
			ImpostaModale();
		}
	}
		
	private void ImpostaModaleEditor() { // serve così non sballa le posizioni
		ImpostaModale(datiModale);
	}

	public void ImpostaModale() {
		ImpostaModale(datiModale);
	}

	/// <summary>
	/// Takes the data of the dialog, then shows its icon and the translation of its four texts.
	/// </summary>
	public void ImpostaModale(DatiModale datiModale) {
		// Stored first, so a later ImpostaModale() without arguments shows the same dialog.
		this.datiModale = datiModale;
		ImpostaModale(datiModale.iconaSi, datiModale.titolo, datiModale.sottotitolo, datiModale.si, datiModale.no);
	}

	private void ImpostaModale(Sprite iconaSi, StringaTradotta stringaTitolo, StringaTradotta stringaSottotitolo, StringaTradotta stringaBottoneSi, StringaTradotta stringaBottoneNo) {
		this.iconaSi.sprite = iconaSi;
		scrittaTitolo.text = stringaTitolo.GetStringaTradotta();
		scrittaSottotitolo.text = stringaSottotitolo.GetStringaTradotta();
		scrittaBottoneSi.text = stringaBottoneSi.GetStringaTradotta();
		scrittaBottoneNo.text = stringaBottoneNo.GetStringaTradotta();
	}

	public void Apri() {
		// Apri and Chiudi only toggle the object; the texts stay as they were last set.
		gameObject.SetActive(true);
	}

	public void Chiudi() {
		gameObject.SetActive(false);
	}
}
