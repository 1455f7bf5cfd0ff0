/*
 * Base for menu screens: a menu is shown with Entra and hidden with Esci, which by default also
 * destroys it through Chiudi. Both go through an optional Transizione, looked up on the first
 * child when none is assigned, and a menu of type Pausa stops game time while it is shown.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public abstract class MenuInterfaccia : MonoBehaviour {

	//PROPRIETÀ____PROPRIETÀ____PROPRIETÀ____PROPRIETÀ____PROPRIETÀ____PROPRIETÀ____PROPRIETÀ____PROPRIETÀ
	public TipoMenu tipoMenu;
	public Canvas canvas;
	public Canvas[] listaCanvasIniettaCamera;
	[ReadOnly] public MenuInterfaccia menuPadre;
	public Transizione transizione;
	[ButtonInspector("PrendiTransizione", "PRENDI TRANSIZIONE")][SerializeField] private bool inspector_bottone_14;
	[LineHorizontalStackable("-_-_")][SerializeField] private bool inspector_lineaOrizzontale_8;
	[ReadOnly] public Controller controller;

	public bool HasTransizione() {
		// True only when a transition exists and plays on entering, on leaving or both.
		return transizione != null && (transizione.ENTRATA || transizione.USCITA);
	}

	//METODI____METODI____METODI____METODI____METODI____METODI____METODI____METODI____METODI____METODI____METODI
	public virtual void Start() {
		PrendiTransizione();
	}

	private void PrendiTransizione() {
		// Loader menus never look one up, and an assigned transition is kept.
		if (transizione == null && tipoMenu != TipoMenu.Loader) {
			transizione = transform.GetChild(0).GetComponent<Transizione>();
		}
	}

	public void SetMenuPadre(MenuInterfaccia menu) {
		menuPadre = menu;
	}

	public virtual void Entra([Optional] MenuInterfaccia menuChiamante) {
		gameObject.SetActive(true);
		PrendiTransizione();
		if (transizione && transizione.ENTRATA) {
			transizione.Appari();
		}
		if (tipoMenu == TipoMenu.Pausa) {
			Time.timeScale = 0f;
		}
	}

	public virtual void Esci(bool distruggiAllUscita = true) {
		// Time is restored before any exit animation, so after Esci a pause menu no longer holds
		// timeScale at zero.
		if (tipoMenu == TipoMenu.Pausa) {
			Time.timeScale = 1f;
		}
		if (transizione) {
			if (transizione.USCITA) {
				// With an exit animation, hiding and destroying wait for its completion callback;
				// in the other cases they happen at once.
				transizione.Scompari(() => {
					gameObject.SetActive(false);
					if (distruggiAllUscita) Chiudi();
				});
			} else {
				gameObject.SetActive(false);
				if (distruggiAllUscita) Chiudi();
			}
		} else {
			gameObject.SetActive(false);
			if (distruggiAllUscita) Chiudi();
		}
	}

	public virtual void Chiudi() {
		Destroy(gameObject);
	}

	public virtual void Reset() { }
}
