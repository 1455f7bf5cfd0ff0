using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Shop menu: diamonds buy a spin of a wheel of hand skins; the wheel is built once per menu and
/// reused for every re-spin.
/// </summary>
public partial class MenuShop : MenuInterfaccia {

	/// <summary>
	/// Snapshot of one wheel slot, used to rank candidates for the reveal; posseduta is read from
	/// the inventory when the snapshot is taken.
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
	private bool tapViewGenerata;
	private bool canTap;
	private bool hasSceltoMano;
	private GameObject manoCentrale;
	private List<ManoGrafica> listaManiRuota;
	private ManoNellaRuota manoSbloccata;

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
		// Re-enabling clears the view-switch lock, so a switch cut short by disabling the object
		// cannot keep later switches waiting forever.
		isCambiandoView = false;
		GlobalConfig.listaSkinInCreazione = null;
	}

	// BUY

	public void InizializzaBuyView() {
		scrittaManiPossedute.text = $"{PlayerData.numeroManiGigantiPossedute}/{GlobalConfig.listaSkinBase.Count}";
		scrittaDiamantiPosseduti.text = PlayerData.numeroDiamanti.ToString();
		// The buy button and the "all unlocked" button are always in opposite states.
		bottoneCompra.SetActive(GlobalConfig.GiaPossiedeTutteLeMani() == false);
		bottoneTuttoSbloccato.SetActive(!bottoneCompra.activeSelf);
	}

	public void CambiaViewTap() {
		StartCoroutine(CambiaViewTapCoroutine());
	}

	private IEnumerator CambiaViewTapCoroutine() {
		// Switches are serialized: a second request waits until the current one has finished,
		// rather than running two sets of exit and enter animations at once.
		while (isCambiandoView) { yield return null; }

		isCambiandoView = true;

		viewBuy.Esci();
		viewResult.Esci();
		viewNewHand.Esci();
		viewAgain.Esci();

		// The 0.4 s waits match the exit and enter transitions; taps are accepted only after the
		// enter has had this time.
		yield return new WaitForSeconds(.4f);

		if (tapViewGenerata == false) {
			GeneraTapView();
		}
		viewAgain.SetAccessori();
		viewTap.Entra();
		titolo.Entra();
		fascioLuce.Entra();

		yield return new WaitForSeconds(.4f);

		canTap = true;

		isCambiandoView = false;
	}

	public void BottoneCompraPremuto() {
		Vibrazione.Genera(PresetVibrazione.Leggero);
		// Diamonds are spent and saved before the wheel opens; with too few, the retry modal opens
		// and the wheel is never reached.
		if (PlayerData.numeroDiamanti >= Economia.PREZZO_NUOVA_MANO) {
			PlayerData.numeroDiamanti -= Economia.PREZZO_NUOVA_MANO;
			GlobalConfig.SalvaDiamanti();
			Sound.Play(suonoMoneta);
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
		// The offsets are centred on zero: with numeroMani 5, i runs -2, -1, 0, 1, 2, so one hand
		// sits exactly at x = 0.
		for (float i = (numeroMani - 1) / -2f; i < 1 + (numeroMani - 1) / 2f; i++) {
			int maniTotali = GlobalConfig.listaSkinBase.Count * 2;
			// One draw covers both sides: values below the skin count give a left hand, the rest a
			// right hand with the count subtracted. With 13 skins, 20 gives the right hand, index
			// 7.
			int random = Random.Range(0, maniTotali);
			TipoMano direzione = (random < GlobalConfig.listaSkinBase.Count) ? TipoMano.Sinistra : TipoMano.Destra;
			int index = (int)Mathf.Abs(random - (direzione == TipoMano.Destra ? GlobalConfig.listaSkinBase.Count : 0));
			ManoGrafica manoGrafica = Instantiate(prefabManoRuota, transform.Find("TapView").Find("Mani")).GetComponent<ManoGrafica>();
			listaManiRuota.Add(manoGrafica);
			manoGrafica.tipo = direzione;
			manoGrafica.skin = GlobalConfig.listaSkinBase[index];

			manoGrafica.transform.localPosition = Vector3.right * i * distanzaTraMani;

			// Only the first numeroManiOscurate hands are darkened, and none when a debug skin is
			// set.
			if (maniDaOscurare > 0 && GlobalConfig.skinUsataDebug == null) {
				maniDaOscurare--;
				manoGrafica.ImpostaManoOscurata();
			} else {
				manoGrafica.ImpostaManoSbloccata();
			}
		}
		manoSbloccata = new ManoNellaRuota();
	}

	private void StampaLista(List<ManoNellaRuota> lista) {
		int mani = 0;
		foreach (ManoNellaRuota mano in lista) {
			Debug.Log($"{TraduzioneOggetto.Traduci(mano.tipo)} {TraduzioneOggetto.Traduci(mano.skin)} -> posseduta: {mano.posseduta}");
			if (mano.posseduta) {
				mani++;
			}
		}
		Debug.Log($"[fine forse posseduta alla: {lista.GetRange(listaManiRuota.Count / 2 - 1, 3).FindIndex(mano => !mano.posseduta)}\n\nMani in lista: {lista.Count} -> mani posseduta: {mani}");
	}

	private void Update() {
		if (canTap) {
			foreach (ManoGrafica mano in listaManiRuota) {
				// The step uses fixedDeltaTime even in Update, so the distance covered per frame
				// does not depend on frame rate.
				mano.transform.localPosition -= Vector3.right * velocitaMovimentoMani * Time.fixedDeltaTime;

				// The spin grows with distance from the centre: 0 at x = 0, about 1 at the
				// outermost starting slot.
				float velSpin = Mathf.Abs(mano.transform.localPosition.x) / (distanzaTraMani * (numeroMani - 1) / 2);
				mano.transform.Rotate(Vector3.forward, velSpin * 120f);

				// A hand that goes past half a slot beyond the leftmost slot jumps forward by the
				// full wheel width, so the spacing between hands is kept. This only covers
				// leftward motion.
				if (mano.transform.localPosition.x < -distanzaTraMani * ((numeroMani - 1) / 2 + .5f)) {
					mano.transform.localPosition += Vector3.right * distanzaTraMani * numeroMani;
				}
			}
			// The speed decays both here and in FixedUpdate, so it slows faster than either decay
			// alone.
			velocitaMovimentoMani = Mathf.Lerp(velocitaMovimentoMani, 0f, Time.fixedDeltaTime);
		}

		if (Mathf.Abs(velocitaMovimentoMani) > sogliaSuonoRuota) {
			// Sound ticks get closer together as the speed rises: at full speed the 0.1 s timer
			// runs down in real time.
			timerSuonoRuota -= Time.deltaTime * Mathf.Abs(velocitaMovimentoMani) / velocitaMovimentoManiMassima;
			if (timerSuonoRuota <= 0f) {
				timerSuonoRuota = .1f;
				Sound.Play(suonoRuota);
			}
		}
	}

	private void FixedUpdate() {
		velocitaMovimentoMani = Mathf.Lerp(velocitaMovimentoMani, 0f, Time.fixedDeltaTime);
	}

	public void Tap() {
		foreach (ManoGrafica mano in listaManiRuota) {
			mano.ImpostaMovimento();
		}
		// The start speed is between two thirds and all of the maximum, in a random direction.
		velocitaMovimentoMani = Random.Range(velocitaMovimentoManiMassima * .666f, velocitaMovimentoManiMassima) * (Random.Range(0, 2) == 1 ? 1 : -1);
		StartCoroutine(TapCoroutine());
	}

	private IEnumerator TapCoroutine() {
		while (true) {
			hasSceltoMano = false;
			viewAgain.Esci();
			// The start speed never exceeds the maximum, so the first pass does not wait here.
			while (Mathf.Abs(velocitaMovimentoMani) > velocitaMovimentoManiMassima * 1.3f) {
				yield return null;
			}

			// These hold the nearest hand at or left of centre, and the nearest at or right of
			// centre. The later Find calls need exact float matches with these stored positions.
			coordinataRuotaMinore = -1000f;
			coordinataRuotaMaggiore = 1000f;
			for (int i = 0; i < listaManiRuota.Count; i++) {
				float x = listaManiRuota[i].transform.localPosition.x;
				if (x > coordinataRuotaMinore && x <= 0f) {
					coordinataRuotaMinore = x;
				}
				if (x < coordinataRuotaMaggiore && x >= 0f) {
					coordinataRuotaMaggiore = x;
				}
			}

			int manoDrittaManiRuota = 0;
			for (int i = 0; i < listaManiRuota.Count; i++) {
				ManoGrafica manoGrafica = listaManiRuota[i];
				// Hands inside half the camera width face the centre. The last hand outside that
				// range is the one reported as the result.
				if (Mathf.Abs(manoGrafica.transform.localPosition.x) < Menu.CAMERA_WIDTH / 2f) {
					if (manoGrafica.transform.localPosition.x < 0f) {
						manoGrafica.ImpostaDestra();
					} else {
						manoGrafica.ImpostaSinistra();
					}
				} else {
					manoGrafica.ImpostaDritta();
					manoDrittaManiRuota = i;
				}
			}
			Debug.Log($"Mano dritta index: {manoDrittaManiRuota}");
			fascioLuce.Entra();

			Vibrazione.Genera(PresetVibrazione.Medio);
			Sound.Play(suonoEpslosioneNuova);
			if (IsManoGiaPosseduta(listaManiRuota[manoDrittaManiRuota].tipo, listaManiRuota[manoDrittaManiRuota].skin)) {
				Sound.Play(suonoEpslosioneVecchia);
				particelleSconfitta.Play();
				particelleSconfitta.GetComponent<AudioSource>().Play();
				App.inGodMode = false;
			} else {
				Sound.Play(suonoManoNuova);
				particelleVittoria.Play();
				particelleVittoria.GetComponent<AudioSource>().Play();
				// Only a hand not yet owned unlocks a skin and turns on god mode; a hand already
				// owned turns it off.
				App.Sblocca(1, true, true);
				App.inGodMode = true;
			}
			VideoAdsRewarded.GenerateVideoAd();

			// This waits for the Aargh button before filling in the reveal.
			while (!hasSceltoMano) {
				yield return null;
			}

			List<ManoNellaRuota> lista = new List<ManoNellaRuota>();
			// The first two wheel hands are skipped. Order: two fillers, then right hands not
			// owned, then left hands not owned, then owned ones, so the three centre hands show
			// new skins first.
			for (int i = 2; i < listaManiRuota.Count; i++) {
				lista.Add(new ManoNellaRuota() {
					tipo = listaManiRuota[i].tipo,
					skin = listaManiRuota[i].skin,
					posseduta = IsManoGiaPosseduta(listaManiRuota[i].tipo, listaManiRuota[i].skin)
				});
			}
			lista = lista.GetRange(0, 2).Concat(lista.Where(mano => mano.posseduta == false && mano.tipo == TipoMano.Destra)).
										   Concat(lista.Where(mano => mano.posseduta == false && mano.tipo == TipoMano.Sinistra)).
										   Concat(lista.Where(mano => mano.posseduta)).ToList();

			listaManiRuota.Find(mano => mano.transform.localPosition.x == coordinataRuotaMinore).ImpostaManoSbloccata(lista, 2, 0, 2);
			listaManiRuota.Find(mano => mano.transform.localPosition.x == 0f).ImpostaManoSbloccata(lista, 2, 2, 4);
			listaManiRuota.Find(mano => mano.transform.localPosition.x == coordinataRuotaMaggiore).ImpostaManoSbloccata(lista, 2, 4, 6);

			fascioLuce.Esci();
			while (Mathf.Abs(velocitaMovimentoMani) > velocitaMovimentoManiMassima / 30f) {
				yield return null;
			}
			viewAgain.Entra();

			// This waits until a skin has been assigned to manoSbloccata outside this coroutine.
			while (manoSbloccata.skin == null) {
				yield return null;
			}

			Skin skinPolaroid = manoSbloccata.skin;
			// Left hands are drawn with the mirrored skin so the polaroid matches what appears on
			// screen.
			if (manoSbloccata.tipo == TipoMano.Sinistra) {
				skinPolaroid = AltriMetodi.SkinRiflessa(manoSbloccata.skin);
			}
			
			polaroidCondividiMano.Inizializza(manoSbloccata.tipo, skinPolaroid);

			yield return null; // lascia le altre cose prima
			polaroidCondividiMano.RenderizzaPolaroid();
		}
	}

	private bool IsManoGiaPosseduta(TipoMano direzione, Skin skin) {
		// Inventory slot 1 holds right hands and slot 0 holds left hands.
		return App.InventarioGet()[direzione == TipoMano.Destra ? 1 : 0][skin];
	}

	public void BottoneNicePremuto() {
		if (manoSbloccata.skin != null) { // controllo superfluo
			bloccoDescrizioneMano.Inizializza(manoSbloccata.tipo, manoSbloccata.skin);
			viewNewHand.Entra();
		}
	}

	public void BottoneAarghPremuto() {
		hasSceltoMano = true;
	}

	// result

	public void BottoneEquipaggiaPremuto() {
		viewResult.Esci();
		modaleEquipaggia.datiModale.stringaBottoneSi.ImpostaIndipendente(this, true);
		modaleEquipaggia.datiModale.stringaBottoneSi.stringhe = StringheBottone.Get(StringheBottone.equipaggiaAttuale);
		modaleEquipaggia.datiModale.stringaBottoneNo.ImpostaIndipendente(this, true);
		modaleEquipaggia.datiModale.stringaBottoneNo.stringhe = StringheBottone.Get(StringheBottone.equipaggiaPiuTardi);
		modaleEquipaggia.ImpostaModale();
		modaleEquipaggia.Apri();
	}

	public void BottoneNonEquipaggiarePremuto() {
		modaleEquipaggia.Chiudi();
		StartCoroutine(NonEquipaggiareCoroutine());
	}

	private IEnumerator NonEquipaggiareCoroutine() {
		// This lets the next TapCoroutine cycle wait again for a choice.
		hasSceltoMano = false;
		viewNewHand.Esci();

		yield return new WaitForSeconds(.4f);

		viewAgain.Entra();
	}

	public void BottoneRetryPremuto() {
		// AD!!
		//mostra l'ad
		VideoAdsRewarded.videoAd.ShowAd();
	}

	private void AdSuccesso() {
		StartCoroutine(AdSuccessoCoroutine());
	}

	private IEnumerator AdSuccessoCoroutine() {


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
		// This waits until the modal's impostaOnStart flag is true before the buy view comes back.
		while (modaleRetry.impostaOnStart == false) { yield return null; }

		viewBuy.Entra();
	}

	public void RewardedAdCallback() {
		StartCoroutine(RewardedAdCallbackCoroutine());
	}

	private IEnumerator RewardedAdCallbackCoroutine() {
		// This waits for the app to pause, as it does while the ad is showing, before changing the
		// inventory.
		while (App.appInPausa == false) { yield return null; }

		yield return new WaitForSeconds(.1f);

		// viene aggiunta qui così quando l'app torna in run library non legge che è falsa la skin
		// può dare problemi questo perchè è in una coroutine che non so quando riparte... IPOTIZZO
		switch (App.skinNPCAtmosferaIlluminazione) {
			case Skin.Classica:
				App.InventarioGet()[0].classica = false;
				break;
			case Skin.Fine:
				App.InventarioGet()[0].fine = false;
				break;
			case Skin.Grassa:
				App.InventarioGet()[0].grassa = false;
				break;
			case Skin.Muscolosa:
				App.InventarioGet()[0].muscolosa = false;
				break;
			case Skin.Raggrinzita:
				App.InventarioGet()[0].raggrinzita = false;
				break;
			case Skin.Femminile:
				App.InventarioGet()[0].femminile = false;
				break;
			case Skin.Hipster:
				App.InventarioGet()[0].hipster = false;
				break;
			case Skin.MadeOfMoney:
				App.InventarioGet()[0].madeOfMoney = false;
				break;
			case Skin.Pietrificata:
				App.InventarioGet()[0].pietrificata = false;
				break;
			case Skin.Cartone:
				App.InventarioGet()[0].cartone = false;
				break;
			case Skin.Taglia34:
				App.InventarioGet()[0].taglia34 = false;
				break;
			case Skin.Cancro:
				App.InventarioGet()[0].cancro = false;
				break;
			case Skin.DaScrivania:
				App.InventarioGet()[0].daScrivania = false;
				break;
		}

		manoSbloccata.posseduta = IsManoGiaPosseduta(manoSbloccata.tipo, manoSbloccata.skin);
		listaManiRuota.Find(mano => mano.transform.localPosition.x == 0f).ImpostaManoSbloccata(new List<ManoNellaRuota>() { manoSbloccata });
		Debug.Log("skin: " + App.skinNPCAtmosferaIlluminazione);
		Sound.Play(suonoEpslosioneNuova);
	}
}
