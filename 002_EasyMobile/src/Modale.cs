using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Configurable dialog: Apri and Chiudi only show and hide it, so its texts remain set between
/// uses.
/// </summary>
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
		// All four texts depend on impostaTitolo alone. When it is false, each one is passed on as
		// null.
		StringaTradotta titolo = datiModale.impostaTitolo ? datiModale.stringaTitolo : null;
		StringaTradotta sottotitolo = datiModale.impostaTitolo ? datiModale.stringaSottotitolo : null;
		StringaTradotta bottoneSi = datiModale.impostaTitolo ? datiModale.stringaBottoneSi : null;
		StringaTradotta bottoneNo = datiModale.impostaTitolo ? datiModale.stringaBottoneNo : null;

		ImpostaModale(datiModale.iconaSi, titolo, sottotitolo, bottoneSi, bottoneNo);
	}

	private void ImpostaModale(DatiModale datiModale) {
		StringaTradotta titolo = datiModale.impostaTitolo ? datiModale.stringaTitolo : null;
		StringaTradotta sottotitolo = datiModale.impostaTitolo ? datiModale.stringaSottotitolo : null;
		StringaTradotta bottoneSi = datiModale.impostaTitolo ? datiModale.stringaBottoneSi : null;
		StringaTradotta bottoneNo = datiModale.impostaTitolo ? datiModale.stringaBottoneNo : null;

		ImpostaModale(datiModale.iconaSi, titolo, sottotitolo, bottoneSi, bottoneNo);
	}

	private void ImpostaModale(Sprite iconaSi, StringaTradotta stringaTitolo, StringaTradotta stringaSottotitolo, StringaTradotta stringaBottoneSi, StringaTradotta stringaBottoneNo) {
		// The icon is always assigned, even when impostaTitolo is false.
		this.iconaSi.sprite = iconaSi;
		scrittaTitolo.ImpostaStringaTradotta(stringaTitolo);
		scrittaSottotitolo.ImpostaStringaTradotta(stringaSottotitolo);
		scrittaBottoneSi.ImpostaStringaTradotta(stringaBottoneSi);
		scrittaBottoneNo.ImpostaStringaTradotta(stringaBottoneNo);
	}

	public void Apri() {
		gameObject.SetActive(true);
	}

	public void Chiudi() {
		gameObject.SetActive(false);
	}
}
