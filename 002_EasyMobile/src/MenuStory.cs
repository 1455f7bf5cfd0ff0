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
		StartCoroutine(InizializzaCaroselloCoroutine(PlayerData.livelloStoryAttuale));
	}

	private IEnumerator InizializzaCaroselloCoroutine(int livelloDaGiocare) {
		bool hoGiacutoIlMioLivelloAttuale = false;

		foreach (StoryLevel level in GlobalConfig.storyLevels) {
			SchedaCaroselloStory scheda = Instantiate(prefabScheda, carosello.transform).GetComponent<SchedaCaroselloStory>();
			scheda.Inizializza(this, level, (byte)listaSchede.Count);
			listaSchede.Add(scheda);

			if (hoGiacutoIlMioLivelloAttuale == false) {
				// Only cards up to and including livelloDaGiocare are placed here; later cards
				// keep their prefab position until carosello.Resetta.
				scheda.transform.localPosition = Vector3.right * carosello.distanzaOggetti * (livelloDaGiocare - (PlayerData.livelloStoryAttuale - 1));
				if (level.numeroLivello == livelloDaGiocare) {
					hoGiacutoIlMioLivelloAttuale = true;
				}
			}

			// Cards are created one every 25 ms rather than all in a single frame.
			yield return new WaitForSeconds(.025f);
		}
		carosello.Resetta();
	}
		
	public void SchedaCaroselloPremuta(int numeroLivello) {
		// Each step moves the focus by one card while the target still lies at least i cards away
		// in that direction.
		for (int i = 0; i < Mathf.Abs(listaSchede[0].numeroScheda - numeroLivello) + 1; i++) {
			if (numeroLivello - TrovaSchedaInFocus() >= i) {
				carosello.numeroInFocus++;
				carosello.Fwd();
			} else if (numeroLivello - TrovaSchedaInFocus() <= -i) {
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
				scheda.SchedaUscita();
			} else {
				scheda.IniziaBrillio();
			}
		}

		if (oldNumeroLivello != numeroScheda) { // per non ri-animare la scheda e per non chiamare il metodo continuamente
			oldNumeroLivello = numeroScheda;
			// When the last card gets focus, the next level is built if one exists, unless that
			// last card is the player's max story level and the next level's llturLivello is not
			// empty.
			if (oldNumeroLivello == listaSchede.Count) {
				StoryLevel nextLevel = GlobalConfig.storyLevels[numeroScheda - 1].GetNextLevel();
				if (nextLevel != null && (PlayerData.maxLivelloStory != oldNumeroLivello || nextLevel.llturLivello.Count == 0)) {
					StartCoroutine(InizializzaCaroselloCoroutine(numeroScheda + 1)); // + 1 perchè facendo numeroScheda nel for sopra, numeroScheda sarà sempre = listaSchede.Count e quindi non builderà il prossimo livello
				}
			}
		}
	}

	public void CambiaAmbientazione(Ambientazione ambientazione, bool soloCielo = false) {
		// Once a sky tween exists, most settings also recolour the horizon even when soloCielo is
		// asked for.
		bool isTappewCambiatoColore = tweenColoreCielo != null;
		Color coloreDaInserire;
		switch (ambientazione) {
			default:
				coloreDaInserire = Color.white;
				break;
			case Ambientazione.DeserticoHamburger:
				if (isTappewCambiatoColore)
					soloCielo = false;
				coloreDaInserire = new Color(0x05 / 255f, 0x64 / 255f, 0x98 / 255f);
				break;
			case Ambientazione.Montaglogna:
				if (isTappewCambiatoColore)
					soloCielo = false;
				coloreDaInserire = new Color(0x29 / 255f, 0x21 / 255f, 0x13 / 255f);
				break;
			case Ambientazione.Montagnazzoa:
				if (isTappewCambiatoColore)
					soloCielo = false;
				coloreDaInserire = new Color(0x0D / 255f, 0x3A / 255f, 0x74 / 255f);
				break;
			case Ambientazione.DesertoVasoVetro:
				coloreDaInserire = new Color(0x9D / 255f, 0x32 / 255f, 0x00 / 255f);
				break;
			case Ambientazione.MontaglignaOdiNeve:
				if (isTappewCambiatoColore)
					soloCielo = false;
				coloreDaInserire = new Color(0x65 / 255f, 0x36 / 255f, 0x15 / 255f);
				break;
			case Ambientazione.MontaglignaOdiPirenne:
				if (isTappewCambiatoColore)
					soloCielo = false;
				coloreDaInserire = new Color(0x19 / 255f, 0x47 / 255f, 0x88 / 255f);
				break;
			case Ambientazione.PianetaNonso:
				if (isTappewCambiatoColore)
					soloCielo = false;
				coloreDaInserire = new Color(0x3d / 255f, 0x00 / 255f, 0x26 / 255f);
				break;
			case Ambientazione.MarsA3:
				if (isTappewCambiatoColore)
					soloCielo = false;
				coloreDaInserire = new Color(0x8f / 255f, 0x2a / 255f, 0x00 / 255f);
				break;
			case Ambientazione.AlberoCasaMenuCheGuardoSotto:
				if (isTappewCambiatoColore)
					soloCielo = false;
				coloreDaInserire = new Color(0x05 / 255f, 0x64 / 255f, 0x98 / 255f);
				break;
			case Ambientazione.PianetaSaturaGiu:
				coloreDaInserire = new Color(0x0a / 255f, 0x72 / 255f, 0x3d / 255f);
				break;
			case Ambientazione.MontaglignaGreenElf:
				coloreDaInserire = new Color(0x59 / 255f, 0x0b / 255f, 0x1f / 255f);
				break;
			case Ambientazione.FoodCastle:
				if (isTappewCambiatoColore)
					soloCielo = false;
				coloreDaInserire = new Color(0x05 / 255f, 0x64 / 255f, 0x98 / 255f);
				break;
			case Ambientazione.PianetaSaturaSu:
				if (isTappewCambiatoColore)
					soloCielo = false;
				coloreDaInserire = new Color(0x7f / 255f, 0x29 / 255f, 0x19 / 255f);
				break;
		}

		// A running tween is killed and its end colour set at once, so the new tween starts from a
		// settled colour.
		if (tweenColoreCielo != null) {
			tweenColoreCielo.Kill();
			materialeCieloMenu.SetColor("_ColoreCielo", coloreDaInserire);
		}
		tweenColoreCielo = materialeCieloMenu.AnimaColoreCielo(materialeCieloMenu.GetColor("_ColoreCielo"), coloreDaInserire);

		if (soloCielo == false) {
			if (tweenColoreCieloOrizzonte != null) {
				tweenColoreCieloOrizzonte.Kill();
				materialeCieloMenu.SetColor("_ColoreHorizon", coloreDaInserire);
			}
			tweenColoreCieloOrizzonte = materialeCieloMenu.AnimaColoreCieloOrizzonte(materialeCieloMenu.GetColor("_ColoreHorizon"), coloreDaInserire);
		}
	}

	public override void Esci(bool distruggiAllUscita = true) {
		base.Esci(distruggiAllUscita);
		App.SalvaUltimoMenu(App.UltimoMenu.Story);
	}
}
