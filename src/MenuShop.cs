/*
 * Runs the hand shop as a chain of views: the buy view spends diamonds, the tap view spins a wheel
 * of random hands, and the result, new-hand and again views follow a spin. A purchase or a watched
 * rewarded ad switches to the tap view. Tap sets a random speed, which Update uses to scroll and
 * wrap the hands and which FixedUpdate decays. TapCoroutine waits for the player's choice through
 * hasSceltoMano, then saves the centre hand to the collection and updates the spin counters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public partial class MenuShop : MenuInterfaccia {

	/// <summary>
	/// One wheel entry as handed to ManoGrafica.ImpostaManoSbloccata: side, skin and whether the
	/// save already holds it.
	/// </summary>
	public class ManoNellaRuota {
		public TipoMano tipo;
		public Skin skin;
		public bool posseduta;
	}

	[HeaderStackable("Oggetti")][SerializeField] private bool inspector_header_8;
	public Transizione viewBuy;
	public TastoBack tastoBack;
	public TMPro.TMP_Text scrittaManiPossedute;
	public TMPro.TMP_Text scrittaDiamantiPosseduti;
	public GameObject bottoneCompra;
	public GameObject bottoneTuttoSbloccato;
	public ManoGrafica manoNera;
	public AudioClip suonoMoneta;
	/// <summary>
	/// Lock for view changes: it is set while CambiaViewTapCoroutine runs, so a second call waits
	/// for the first.
	/// </summary>
	private bool isCambiandoView;

	[Space][HeaderStackable("View Tap")][SerializeField] private bool inspector_header_5;
	public Transizione viewTap;
	public Transizione titolo;
	public GameObject prefabManoRuota;
	public float distanzaTraMani;
	public float velocitaMovimentoManiMassima;
	public float sogliaSuonoRuota;
	public int numeroMani;
	public int numeroManiOscurate;
	public ParticleSystem particelleVittoria;
	public ParticleSystem particelleSconfitta;
	public AudioClip suonoRuota;
	public AudioClip suonoManoNuova;
	public AudioClip suonoEpslosioneNuova;
	public AudioClip suonoEpslosioneVecchia;
	public AudioClip suonoManoVecchia;
	public Transform posizioneRuota;
	public Transizione fascioLuce;
	private float velocitaMovimentoMani;
	private float coordinataRuotaMinore;
	private float coordinataRuotaMaggiore;
	private float timerSuonoRuota;
	/// <summary>
	/// The wheel is built once, on the first switch to the tap view, and reused for later spins.
	/// </summary>
	private bool tapViewGenerata;
	/// <summary>
	/// Update scrolls the wheel only after the tap view has finished appearing.
	/// </summary>
	private bool canTap;
	private bool hasSceltoMano;
	private GameObject manoCentrale;
	private List<ManoGrafica> listaManiRuota;
	private ManoNellaRuota manoSbloccata;
	/// <summary>
	/// Every value of Skin; each skin exists as a left and a right hand.
	/// </summary>
	private List<Skin> listaSkinBase = ((Skin[])System.Enum.GetValues(typeof(Skin))).ToList();

	[HeaderStackable("View Ad Again")][SerializeField] private bool inspector_header_29;
	public Transizione viewAgain;

	[HeaderStackable("View New Hand")][SerializeField] private bool inspector_header_21;
	public Transizione viewNewHand;
	public BloccoDescrizioneMano bloccoDescrizioneMano;
	public PolaroidShare polaroidCondividiMano;

	[Space][HeaderStackable("View Result")][SerializeField] private bool inspector_header_1;
	public Transizione viewResult;

	public Modale modaleEquipaggia;
	public Modale modaleRetry;

	public override void Start() {
		base.Start();
		InizializzaBuyView();
	}

	private void OnEnable() {
		// Coroutines stop when the object is disabled, which would leave the lock set; re-enabling
		// clears it.
		isCambiandoView = false;
	}

	// BUY

	public void InizializzaBuyView() {
		// The total is two hands per skin: with 12 skins the label reads, for example, 5/24.
		scrittaManiPossedute.text = $"{Controller.Instance.salvataggio.ContaManiPossedute()}/{listaSkinBase.Count * 2}";
		scrittaDiamantiPosseduti.text = Controller.Instance.salvataggio.diamanti.ToString();
		bottoneCompra.SetActive(Controller.Instance.salvataggio.TutteLeManiSbloccate() == false);
		// Exactly one of the two buttons is shown.
		bottoneTuttoSbloccato.SetActive(!bottoneCompra.activeSelf);
	}

	public void CambiaViewTap() {
		StartCoroutine(CambiaViewTapCoroutine());
	}

	private IEnumerator CambiaViewTapCoroutine() {
		while (isCambiandoView) { yield return null; }

		isCambiandoView = true;

		viewBuy.Scompari();
		viewResult.Scompari();
		viewNewHand.Scompari();
		viewAgain.Scompari();

		// Each 0.4 s wait lets the hide animations, and later the show animations, play before the
		// next step.
		yield return new WaitForSeconds(.4f);

		if (tapViewGenerata == false) {
			GeneraTapView();
		}
		viewTap.Appari();
		titolo.Appari();
		fascioLuce.Appari();

		yield return new WaitForSeconds(.4f);

		canTap = true;

		isCambiandoView = false;
	}

	public void BottoneCompraPremuto() {
		VibrationManager.Instance.VibraLight();
		// Diamonds are taken and saved only when the balance covers the price; otherwise the retry
		// dialog opens and the tap view is not reached.
		if (Controller.Instance.salvataggio.diamanti >= Economia.PREZZO_NUOVA_MANO) {
			Controller.Instance.salvataggio.diamanti -= Economia.PREZZO_NUOVA_MANO;
			Controller.Instance.Salva();
			suonoMoneta.Play();
		} else {
			modaleRetry.ImpostaModale();
			modaleRetry.Apri();
			return;
		}
		CambiaViewTap();
	}

	// TAP

	private void GeneraTapView() {
		tapViewGenerata = true;
		listaManiRuota = new List<ManoGrafica>();
		int maniDaOscurare = numeroManiOscurate;
		// Positions run in unit steps centred on zero, each multiplied by distanzaTraMani: 5 hands
		// give -2 to 2, and 4 hands give -1.5, -0.5, 0.5, 1.5.
		for (float i = (numeroMani - 1) / -2f; i < 1 + (numeroMani - 1) / 2f; i++) {
			int maniTotali = listaSkinBase.Count * 2;
			// One draw covers both sides: with 10 skins, 3 gives the left hand of skin 3 and 13
			// gives the right hand of skin 3.
			int random = Random.Range(0, maniTotali);
			TipoMano direzione = (random < listaSkinBase.Count) ? TipoMano.Sinistra : TipoMano.Destra;
			int index = Mathf.Abs(random - (direzione == TipoMano.Destra ? listaSkinBase.Count : 0));
			ManoGrafica manoGrafica = Instantiate(prefabManoRuota, transform.Find("TapView").Find("Mani")).GetComponent<ManoGrafica>();
			listaManiRuota.Add(manoGrafica);
			manoGrafica.tipo = direzione;
			manoGrafica.skin = listaSkinBase[index];
			manoGrafica.Inizializza(manoGrafica.skin);

			manoGrafica.transform.localPosition = Vector3.right * i * distanzaTraMani;

			// Only the first numeroManiOscurate hands are darkened.
			if (maniDaOscurare > 0) {
				maniDaOscurare--;
				manoGrafica.SetOscurata(true);
			} else {
				manoGrafica.SetOscurata(false);
			}
		}
		// Filled in by TapCoroutine when a spin ends.
		manoSbloccata = new ManoNellaRuota();
	}

	private void StampaLista(List<ManoNellaRuota> lista) {
		int mani = 0;
		foreach (ManoNellaRuota mano in lista) {
			Debug.Log($"{mano.tipo} {mano.skin} -> posseduta: {mano.posseduta}");
			if (mano.posseduta) {
				mani++;
			}
		}
		Debug.Log($"[fine forse posseduta alla: {lista.GetRange(listaManiRuota.Count / 2 - 1, 3).FindIndex(mano => !mano.posseduta)}\n\nMani in lista: {lista.Count} -> mani posseduta: {mani}");
	}

	private void Update() {
		if (canTap) {
			foreach (ManoGrafica mano in listaManiRuota) {
				// Scrolls by the current speed; a negative speed moves the wheel right.
				mano.transform.localPosition -= Vector3.right * velocitaMovimentoMani * Time.fixedDeltaTime;

				// The value is 0 at the centre and 1 at the outermost slot, so outer hands spin
				// faster, up to 120 degrees a frame.
				float velSpin = Mathf.Abs(mano.transform.localPosition.x) / (distanzaTraMani * (numeroMani - 1) / 2);
				mano.transform.Rotate(Vector3.forward, velSpin * 120f);

				// A hand that goes past half a slot beyond the leftmost (or rightmost) slot jumps by
				// the full wheel width, so the spacing between hands is kept in both directions.
				if (mano.transform.localPosition.x < -distanzaTraMani * ((numeroMani - 1) / 2f + .5f)) {
					// With 5 hands 2 units apart the limit is 5, so a hand at -5.1 moves to 4.9.
					mano.transform.localPosition += Vector3.right * distanzaTraMani * numeroMani;
				} else if (mano.transform.localPosition.x > distanzaTraMani * ((numeroMani - 1) / 2f + .5f)) {
					mano.transform.localPosition -= Vector3.right * distanzaTraMani * numeroMani;
				}
			}
			// While the wheel is shown, the speed decays here as well as in FixedUpdate.
			velocitaMovimentoMani = Mathf.Lerp(velocitaMovimentoMani, 0f, Time.fixedDeltaTime);
		}

		if (Mathf.Abs(velocitaMovimentoMani) > sogliaSuonoRuota) {
			// The tick interval scales with speed: at full speed the sound plays every 0.1 s and
			// at half speed every 0.2 s; below sogliaSuonoRuota it stays silent.
			timerSuonoRuota -= Time.deltaTime * Mathf.Abs(velocitaMovimentoMani) / velocitaMovimentoManiMassima;
			if (timerSuonoRuota <= 0f) {
				timerSuonoRuota = .1f;
				suonoRuota.Play();
			}
		}
	}

	private void FixedUpdate() {
		velocitaMovimentoMani = Mathf.Lerp(velocitaMovimentoMani, 0f, Time.fixedDeltaTime);
	}

	public void Tap() {
		foreach (ManoGrafica mano in listaManiRuota) {
			mano.SetStatoAnimazione(StatoAnimazione.MuoviMano, true);
		}
		// The starting speed lies between two thirds of the maximum and the maximum, in a random
		// direction.
		velocitaMovimentoMani = Random.Range(velocitaMovimentoManiMassima * .666f, velocitaMovimentoManiMassima) * (Random.Range(0, 2) == 1 ? 1 : -1);
		StartCoroutine(TapCoroutine());
	}

	private IEnumerator TapCoroutine() {
		// One cycle a tap: the next spin starts with the next Tap.
		{
			// Cleared so the coroutine waits for a new choice from BottoneAarghPremuto.
			hasSceltoMano = false;
			viewAgain.Scompari();
			while (Mathf.Abs(velocitaMovimentoMani) > velocitaMovimentoManiMassima * 1.3f) {
				yield return null;
			}

			// The result is the hand nearest the centre; these hold the nearest hand left of it
			// and the nearest right of it. The hands are kept, since the wheel goes on moving.
			int manoDrittaManiRuota = 0;
			for (int i = 0; i < listaManiRuota.Count; i++) {
				// On a tie the earlier index is kept.
				if (Mathf.Abs(listaManiRuota[i].transform.localPosition.x) < Mathf.Abs(listaManiRuota[manoDrittaManiRuota].transform.localPosition.x)) {
					manoDrittaManiRuota = i;
				}
			}
			float coordinataCentro = listaManiRuota[manoDrittaManiRuota].transform.localPosition.x;
			// These start values act as sentinels, so only hands within ±1000 of the centre can be
			// picked as neighbours.
			coordinataRuotaMinore = -1000f;
			coordinataRuotaMaggiore = 1000f;
			ManoGrafica manoMinore = null, manoMaggiore = null;
			for (int i = 0; i < listaManiRuota.Count; i++) {
				float x = listaManiRuota[i].transform.localPosition.x;
				if (x > coordinataRuotaMinore && x < coordinataCentro) {
					coordinataRuotaMinore = x;
					manoMinore = listaManiRuota[i];
				}
				if (x < coordinataRuotaMaggiore && x > coordinataCentro) {
					coordinataRuotaMaggiore = x;
					manoMaggiore = listaManiRuota[i];
				}
			}

			// The visible world width of the orthographic main camera, compared against local
			// positions.
			float larghezzaCamera = Camera.main.orthographicSize * 2f * Camera.main.aspect;
			for (int i = 0; i < listaManiRuota.Count; i++) {
				ManoGrafica manoGrafica = listaManiRuota[i];
				// Hands inside half the camera width face the centre; the others stand straight.
				if (Mathf.Abs(manoGrafica.transform.localPosition.x) < larghezzaCamera / 2f) {
					if (manoGrafica.transform.localPosition.x < 0f) {
						manoGrafica.ImpostaDestra();
					} else {
						manoGrafica.ImpostaSinistra();
					}
				} else {
					manoGrafica.ImpostaDritta();
				}
			}
			Debug.Log($"Mano dritta index: {manoDrittaManiRuota}");
			fascioLuce.Appari();

			VibrationManager.Instance.VibraMedium();
			suonoEpslosioneNuova.Play();
			// These are effects only; the save is not touched until the player has chosen.
			if (IsManoGiaPosseduta(listaManiRuota[manoDrittaManiRuota].tipo, listaManiRuota[manoDrittaManiRuota].skin)) {
				suonoEpslosioneVecchia.Play();
				particelleSconfitta.Play();
				particelleSconfitta.GetComponent<AudioSource>().Play();
			} else {
				suonoManoNuova.Play();
				particelleVittoria.Play();
				particelleVittoria.GetComponent<AudioSource>().Play();
			}

			// The flag is set by BottoneAarghPremuto.
			while (!hasSceltoMano) {
				yield return null;
			}

			List<ManoNellaRuota> lista = new List<ManoNellaRuota>();
			for (int i = 2; i < listaManiRuota.Count; i++) {
				lista.Add(new ManoNellaRuota() {
					tipo = listaManiRuota[i].tipo,
					skin = listaManiRuota[i].skin,
					posseduta = IsManoGiaPosseduta(listaManiRuota[i].tipo, listaManiRuota[i].skin)
				});
			}
			// The new order is: the first two entries, then unowned right hands, then unowned left
			// hands, with owned hands last.
			lista = lista.GetRange(0, 2).Concat(lista.Where(mano => mano.posseduta == false && mano.tipo == TipoMano.Destra)).
										   Concat(lista.Where(mano => mano.posseduta == false && mano.tipo == TipoMano.Sinistra)).
										   Concat(lista.Where(mano => mano.posseduta)).ToList();

			manoMinore.ImpostaManoSbloccata(lista, 2, 0, 2);
			// The three hands around the result each receive entries from the reordered list.
			listaManiRuota[manoDrittaManiRuota].ImpostaManoSbloccata(lista, 2, 2, 4);
			manoMaggiore.ImpostaManoSbloccata(lista, 2, 4, 6);

			// The centre hand is the one won: a hand not yet owned joins the collection.
			manoSbloccata.tipo = listaManiRuota[manoDrittaManiRuota].tipo;
			manoSbloccata.skin = listaManiRuota[manoDrittaManiRuota].skin;
					// Read before adding the hand, so it tells whether this spin gave a duplicate.
					manoSbloccata.posseduta = IsManoGiaPosseduta(manoSbloccata.tipo, manoSbloccata.skin);
			if (!manoSbloccata.posseduta) {
				Controller.Instance.salvataggio.AggiungiManoAllaCollezione(manoSbloccata.skin, manoSbloccata.tipo);
			}
			// Every spin counts for the lucky-hand board, one that gave no new hand also for the unlucky-hand one.
			Controller.Instance.salvataggio.tentativiTotaliAcquistoMani++;
			if (manoSbloccata.posseduta) Controller.Instance.salvataggio.tentativiFallitiAcquistoMani++;
			Controller.Instance.Salva();
			Controller.Instance.SubmitRecordLuckyHandOnline();
			Controller.Instance.SubmitRecordUnluckyHandOnline();

			fascioLuce.Scompari();
			// The again view waits until the wheel has slowed to a thirtieth of the maximum speed.
			while (Mathf.Abs(velocitaMovimentoMani) > velocitaMovimentoManiMassima / 30f) {
				yield return null;
			}
			viewAgain.Appari();

			// Left hands are mirrored by their type: a skin is the same for both sides.
			Skin skinPolaroid = manoSbloccata.skin;
			
			polaroidCondividiMano.Inizializza(manoSbloccata.tipo, skinPolaroid);

			yield return null; // lascia le altre cose prima
			polaroidCondividiMano.RenderizzaPolaroid();
		}
	}

	private bool IsManoGiaPosseduta(TipoMano direzione, Skin skin) {
		return Controller.Instance.salvataggio.IsManoPosseduta(skin, direzione);
	}

	public void BottoneNicePremuto() {
		if (manoSbloccata != null) { // controllo superfluo
			// Shows the description of the hand won in the new-hand view.
			bloccoDescrizioneMano.Imposta(manoSbloccata.skin, manoSbloccata.tipo);
			viewNewHand.Appari();
		}
	}

	public void BottoneAarghPremuto() {
		hasSceltoMano = true;
	}

	// result

	public void BottoneEquipaggiaPremuto() {
		viewResult.Scompari();
		modaleEquipaggia.ImpostaModale();
		modaleEquipaggia.Apri();
	}

	/// <summary>
	/// The "equip now" button of the modal: the hand won is worn from now on, on its own side.
	/// </summary>
	public void BottoneEquipaggiaOraPremuto() {
		if (manoSbloccata.tipo == TipoMano.Destra) {
			Controller.Instance.salvataggio.manoDestraEquipaggiata = manoSbloccata.skin;
		} else {
			Controller.Instance.salvataggio.manoSinistraEquipaggiata = manoSbloccata.skin;
		}
		Controller.Instance.Salva();
		BottoneNonEquipaggiarePremuto();
	}

	public void BottoneNonEquipaggiarePremuto() {
		modaleEquipaggia.Chiudi();
		StartCoroutine(NonEquipaggiareCoroutine());
	}

	private IEnumerator NonEquipaggiareCoroutine() {
		// Cleared so the next spin waits for a new choice.
		hasSceltoMano = false;
		viewNewHand.Scompari();

		yield return new WaitForSeconds(.4f);

		viewAgain.Appari();
	}

	public void BottoneRetryPremuto() {
		// AD!!
		//mostra l'ad
		Controller.Instance.ShowRewardedAd(AdSuccesso, AdFallimento);
	}

	private void AdSuccesso() {
		StartCoroutine(AdSuccessoCoroutine());
	}

	private IEnumerator AdSuccessoCoroutine() {


		// Waits 1.5 s, then switches to the tap view as a purchase does, but without spending
		// diamonds.
		yield return new WaitForSeconds(1.5f);

		CambiaViewTap();
	}


	private void AdFallimento() {
		Debug.Log("apadjdopkopdnd");
	}

	public void BottoneAdRifiutato() {
		modaleRetry.Chiudi();
		StartCoroutine(AdRifiutatoCoroutine());
	}

	private IEnumerator AdRifiutatoCoroutine() {
		while (modaleRetry.impostaOnStart == false) { yield return null; }

		viewBuy.Appari();
	}

	public void RewardedAdCallback() {
		StartCoroutine(RewardedAdCallbackCoroutine());
	}

	private IEnumerator RewardedAdCallbackCoroutine() {
		yield return new WaitForSeconds(.1f);

		// The hand shown is added to the collection once the ad has been watched.
		Controller.Instance.salvataggio.AggiungiManoAllaCollezione(manoSbloccata.skin, manoSbloccata.tipo);
		Controller.Instance.Salva();

		// Refreshed from the save; then the matching wheel hand is updated with a one-entry list
		// that holds only this hand.
		manoSbloccata.posseduta = IsManoGiaPosseduta(manoSbloccata.tipo, manoSbloccata.skin);
		listaManiRuota.Find(mano => mano.tipo == manoSbloccata.tipo && mano.skin == manoSbloccata.skin).ImpostaManoSbloccata(new List<ManoNellaRuota>() { manoSbloccata });
		Debug.Log("skin: " + manoSbloccata.skin);
		suonoEpslosioneNuova.Play();
	}
}
