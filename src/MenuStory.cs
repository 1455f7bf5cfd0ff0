using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Story menu: a carousel of level cards that recolours the menu sky for each setting.
/// </summary>
public partial class MenuStory : MenuInterfaccia {

	public GestoreCarosello carosello;
	public GameObject prefabScheda;
	[Tooltip("Aggiusta la rotazione nella simulazione con Esci e Entra oppure premi play ma si Entrerà nel carosello")]
	public OggettoVolante[] oggettiVolanti;
	private Tween tweenColoreCielo;
	private Tween tweenColoreCieloOrizzonte;
	private GameObject cieloMenu;
	private Material materialeCieloMenu;

	private List<SchedaCaroselloStory> listaSchede = new List<SchedaCaroselloStory>();
	private int oldNumeroLivello;

	public override void Start() {
		base.Start();
		materialeCieloMenu = Controller.Instance.gestoreMateriali.materialeCieloMenu;
		StartCoroutine(InizializzaCaroselloCoroutine(Controller.Instance.salvataggio.PrendiLivelloDaGiocare()));
	}

	private IEnumerator InizializzaCaroselloCoroutine(int livelloDaGiocare) {
		bool hoPosizionatoIlLivelloDaGiocare = false;

		Controller.SalvataggioClimbTheLadder salvataggio = Controller.Instance.salvataggio;
		// Levels that already have a card are skipped, so a later pass only adds the new ones.
		for (int i = listaSchede.Count; i < Controller.Instance.listaLivelli.Length; i++) {
			Livello level = Controller.Instance.listaLivelli[i];
			GameObject oggettoScheda = Instantiate(prefabScheda);
			SchedaCaroselloStory scheda = oggettoScheda.GetComponentInChildren<SchedaCaroselloStory>(true);
			scheda.Inizializza(this, level, i < salvataggio.listaProgressoLivelli.Length ? salvataggio.listaProgressoLivelli[i] : null, i + 1 > salvataggio.PrendiLivelloDaGiocare(), listaSchede.Count);
			carosello.AggiungiScheda(oggettoScheda);
			listaSchede.Add(scheda);

			if (hoPosizionatoIlLivelloDaGiocare == false) {
				// Only cards up to and including livelloDaGiocare are placed here; later cards
				// keep the place AggiungiScheda gives them until carosello.Resetta.
				oggettoScheda.transform.localPosition = Vector3.right * carosello.distanzaOggetti * (livelloDaGiocare - (salvataggio.PrendiLivelloDaGiocare() - 1));
				if (i + 1 == livelloDaGiocare) {
					hoPosizionatoIlLivelloDaGiocare = true;
				}
			}

			// Cards are created one every 25 ms rather than all in a single frame.
			yield return new WaitForSeconds(.025f);
		}
		carosello.numeroInFocus = livelloDaGiocare - 1;
		carosello.Resetta();
	}

	/// <summary>
	/// Number (one-based) of the card the carousel holds in focus.
	/// </summary>
	private int TrovaSchedaInFocus() {
		return carosello.numeroInFocus + 1;
	}
		
	public void SchedaCaroselloPremuta(int numeroLivello) {
		// Each step moves the focus by one card towards the target until the target is in focus.
		for (int i = 0; i < listaSchede.Count; i++) {
			if (numeroLivello - TrovaSchedaInFocus() > 0) {
				carosello.numeroInFocus++;
				carosello.Fwd();
			} else if (numeroLivello - TrovaSchedaInFocus() < 0) {
				carosello.numeroInFocus--;
				carosello.Back();
			}
		}
		if (numeroLivello == listaSchede.Count) {
			oggettiVolanti[0].ControllaFineLivelliStory();
		}
	}

	public void SchedaCaroselloInFocus(int numeroScheda) {
		foreach (SchedaCaroselloStory scheda in listaSchede) {
			if (scheda.numeroScheda != numeroScheda) {
				scheda.bottone.EsciDaFocus();
			} else {
				scheda.bottone.EntraInFocus();
			}
		}

		if (oldNumeroLivello != numeroScheda) { // per non ri-animare la scheda e per non chiamare il metodo continuamente
			oldNumeroLivello = numeroScheda;
			CambiaAmbientazione(listaSchede[numeroScheda - 1].datiLivello.ambientazione);
			// When the last card gets focus, the next level is built if one exists.
			if (oldNumeroLivello == listaSchede.Count) {
				if (numeroScheda < Controller.Instance.listaLivelli.Length) {
					StartCoroutine(InizializzaCaroselloCoroutine(numeroScheda + 1)); // + 1 perchè facendo numeroScheda nel for sopra, numeroScheda sarà sempre = listaSchede.Count e quindi non builderà il prossimo livello
				}
			}
		}
	}

	public void CambiaAmbientazione(Ambientazione ambientazione, bool soloCielo = false) {
		// Once a sky tween exists, most settings also recolour the horizon even when soloCielo is
		// asked for.
		bool isTweenCieloEsistente = tweenColoreCielo != null;
		Color coloreDaInserire;
		switch (ambientazione) {
			default:
				coloreDaInserire = Color.white;
				break;
			case Ambientazione.Cielo:
				if (isTweenCieloEsistente)
					soloCielo = false;
				coloreDaInserire = new Color(0x05 / 255f, 0x64 / 255f, 0x98 / 255f);
				break;
			case Ambientazione.Spooky:
				if (isTweenCieloEsistente)
					soloCielo = false;
				coloreDaInserire = new Color(0x29 / 255f, 0x21 / 255f, 0x13 / 255f);
				break;
			case Ambientazione.Pirati:
				if (isTweenCieloEsistente)
					soloCielo = false;
				coloreDaInserire = new Color(0x0D / 255f, 0x3A / 255f, 0x74 / 255f);
				break;
			case Ambientazione.Ghiaccio:
				coloreDaInserire = new Color(0x9D / 255f, 0x32 / 255f, 0x00 / 255f);
				break;
			case Ambientazione.Sottacqua:
				if (isTweenCieloEsistente)
					soloCielo = false;
				coloreDaInserire = new Color(0x65 / 255f, 0x36 / 255f, 0x15 / 255f);
				break;
			case Ambientazione.Matrix:
				if (isTweenCieloEsistente)
					soloCielo = false;
				coloreDaInserire = new Color(0x19 / 255f, 0x47 / 255f, 0x88 / 255f);
				break;
			case Ambientazione.Fantasy:
				if (isTweenCieloEsistente)
					soloCielo = false;
				coloreDaInserire = new Color(0x3d / 255f, 0x00 / 255f, 0x26 / 255f);
				break;
			case Ambientazione.Egitto:
				if (isTweenCieloEsistente)
					soloCielo = false;
				coloreDaInserire = new Color(0x8f / 255f, 0x2a / 255f, 0x00 / 255f);
				break;
			case Ambientazione.Cina:
				if (isTweenCieloEsistente)
					soloCielo = false;
				coloreDaInserire = new Color(0x05 / 255f, 0x64 / 255f, 0x98 / 255f);
				break;
			case Ambientazione.Spazio:
				coloreDaInserire = new Color(0x0a / 255f, 0x72 / 255f, 0x3d / 255f);
				break;
		}

		// A running tween is killed where it stands, so the new tween starts from the colour shown.
		if (tweenColoreCielo != null) {
			tweenColoreCielo.Cancella();
		}
		tweenColoreCielo = AnimaColore("_ColoreCielo", materialeCieloMenu.GetColor("_ColoreCielo"), coloreDaInserire);

		if (soloCielo == false) {
			if (tweenColoreCieloOrizzonte != null) {
				tweenColoreCieloOrizzonte.Cancella();
			}
			tweenColoreCieloOrizzonte = AnimaColore("_ColoreHorizon", materialeCieloMenu.GetColor("_ColoreHorizon"), coloreDaInserire);
		}
	}

	/// <summary>
	/// Runs a colour property of the menu sky material from one colour to the other in half a second;
	/// the sky and horizon tweens run side by side, so neither replaces the other.
	/// </summary>
	private Tween AnimaColore(string proprieta, Color coloreIniziale, Color coloreFinale) {
		return LorrariaTween.Valore(gameObject, 0f, 1f, .5f).SetNonCancellabile().SetOnUpdate((float t) => materialeCieloMenu.SetColor(proprieta, Color.Lerp(coloreIniziale, coloreFinale, t)));
	}

	public override void Esci(bool distruggiAllUscita = true) {
		base.Esci(distruggiAllUscita);
	}
}
