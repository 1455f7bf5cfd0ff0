/*
 * Runs one boss hand as a self-repeating loop of random actions. Inizializza places the hand, sets
 * its health and builds a table of action lambdas. IniziaCPU starts the loop through
 * ScegliProssimaAzione, which runs one table entry. Each action run with
 * eseguiAutomaticamenteAzioneDopo true ends in AzioneConclusa, whose coroutine waits for audio
 * channel 0 and for the boss and player to be ready before choosing again. Missile hits come in
 * through the IBersaglioPerMissile members and go on to PrendiDanno. The flags bersagliato,
 * isMorendo and isMorto pick the branches, and at zero health the hand goes from dying to dead and
 * reports boss.ManoMorta.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ManoBoss : MonoBehaviour, IBersaglioPerMissile
{
	public int vitaMassima;
	[ReadOnly]
	public int vita;
	public ManoGrafica manoGrafica;
	[ReadOnly]
	public Direzione direzione;

	public Muovi scriptMovimento;
	public PoolSystem poolProiettili;
	public Transform posizioneSpawnProiettile;


	public ParticleSystem particellaSparo;
	public ParticleSystem particellaTappa;

	public AudioClip suonoSparo;
	public AudioClip suonoColpita;
	
	public Transform posizioneColpitoDaMissile;
	public AudioClip suonoSnap;
	public AudioClip suonoTappo;
	public AudioClip suonoMorte;

	[ReadOnly]
	public Boss boss;

	[ReadOnly]
	public Transform bersaglioProiettili;


	[SerializeField, EnableInPlayMode, ButtonInspector]
	private bool inspector_bottone_1011;

	[SerializeField, EnableInPlayMode, ButtonInspector]
	private bool inspector_bottone_10;

	[SerializeField, EnableInPlayMode, ButtonInspector]
	private bool inspector_bottone_101;

	private Vector3 cursoreFiamma;
	private WaitForSecondsRealtime tempoVelocitaCorsaFiamma;

	
	[ReadOnly]
	public bool poolProiettiliInizializzato;

	[HideInInspector]
	public ProiettileBoss[] listaProiettili;
	
	/// <summary>
	/// Set by Missile.Lancia through the Bersagliato property and cleared on impact. While it is
	/// set, PrendiDanno ignores damage and ScegliProssimaAzione swaps shooting for waiting.
	/// </summary>
	private bool bersagliato;
	/// <summary>
	/// True from the end of MuoriCoroutine until AzioneConclusaCoroutine turns the hand dead.
	/// </summary>
	private bool isMorendo;

	[ReadOnly]
	public bool isMorto;
	[ReadOnly]
	public bool isAzioneInCorso;
	[ReadOnly]
	public bool isAttaccoInCorso;
	private bool azioneDispari = false;

	/// <summary>
	/// Holds only the latest AzioneConclusa coroutine; each call overwrites it.
	/// </summary>
	private Coroutine coroutineAzione;
	private Action[] azioniPossibili;

    public bool Bersagliato { get => bersagliato; set => bersagliato = value; }
    public Missile MissileCheMiBersaglia { get; set; }

    public void Inizializza(Boss boss, Mano manoBersaglio, Direzione direzione) {
        Debug.Log("ManoBoss.cs => Inizializza()");
        transform.position = (direzione == Direzione.Right) ? boss.spawnDestra.position : boss.spawnSinistra.position;
		
		this.boss = boss;
		this.direzione = direzione;
		// The meteors fly at the player's hand on this side; health comes from the difficulty.
		bersaglioProiettili = manoBersaglio.transform;
		vitaMassima = boss.parametriDifficolta.vitaMano;
		vita = vitaMassima;
		// The pool reports back through CallbackPoolProiettiliInizializzato, which fills
		// listaProiettili.
		poolProiettili.Inizializza(CallbackPoolProiettiliInizializzato);

		// Random.Range with ints excludes the upper bound, so the right hand draws 0..5 and the
		// left 0..4. Only the right hand's table holds the entry that makes the left hand attack.
		// Every entry passes true, so the chosen action chains into the next.
		azioniPossibili = new Action[direzione == Direzione.Right ? 6 : 5];

		azioniPossibili[0] = () => {
			Spara(1, true);
		};
		azioniPossibili[1] = () => {
			Tappa(true);
		};
		azioniPossibili[2] = () => {
			Aspetta(true);
		};
		azioniPossibili[3] = () => {
			Spara(2, true);
		};
		azioniPossibili[4] = () => {
			Attacca(true);
		};

		if(direzione == Direzione.Right) {
			azioniPossibili[5] = () => {
				boss.manoSinistra.Attacca(true);
			};
		}

		manoGrafica.Inizializza(boss.skin);
	}

	public void Entra() {
		manoGrafica.AttivaOrologio(direzione == Direzione.Right ? TipoMano.Destra : TipoMano.Sinistra, TipoOrologio.Cronometro);
	}

	/// <summary>
	/// Every pooled object must carry a ProiettileBoss, because a missing one makes GetComponent
	/// return null and the next call throw. poolProiettiliInizializzato turns true only after all
	/// of them have received this boss and side.
	/// </summary>
	private void CallbackPoolProiettiliInizializzato() {
		int lunghezzaArray = poolProiettili.oggettiPool.Length;
		listaProiettili = new ProiettileBoss[lunghezzaArray];

		for(int i = 0; i < lunghezzaArray; i++) {
			ProiettileBoss proiettile = poolProiettili.oggettiPool[i].GetComponent<ProiettileBoss>();

			proiettile.InizializzaBossEDirezione(boss, direzione);
			
			listaProiettili[i] = proiettile;
		}
		poolProiettiliInizializzato = true;
	}

	/// <summary>
	/// Position source that Missile reads every frame, both for steering and for the detonation
	/// distance.
	/// </summary>
	public Transform PrendiTransform {
		get {
			return transform;
		}
	}

	/// <summary>
	/// Starting a coroutine lets the caller return at once, while the wait and the next choice
	/// happen over later frames.
	/// </summary>
	private void AzioneConclusa(TipoAzioneBoss azione) {
		coroutineAzione = StartCoroutine(AzioneConclusaCoroutine(azione));
	}

	/// <summary>
	/// A hand that was dying becomes dead here, goes burnt after a 0.07 s realtime flash and a 2 s
	/// scaled wait, and then tells the boss; a dead hand does nothing further. A chained action
	/// leads to the next one.
	/// </summary>
	private IEnumerator AzioneConclusaCoroutine(TipoAzioneBoss azione) {
		if(!isMorto) {
			// MuoriCoroutine sets isMorendo before it calls AzioneConclusa(Muori), so that call
			// lands in this branch and not at the Muori test below.
			if(isMorendo) {
				isMorto = true;
				isMorendo = false;
				manoGrafica.SetDanneggiato();
				yield return new WaitForSecondsRealtime(0.07f);
				manoGrafica.SetMaterial(manoGrafica.mesh, manoGrafica.materialeBruciato);
				yield return new WaitForSeconds(2f);
				boss.ManoMorta();
			} else {
				if(azione != TipoAzioneBoss.Muori) {
					if(!bersagliato) {
						// Without a missile lock, the hand waits until audio channel 0 falls
						// silent; a locked hand skips this wait.
						yield return new WaitWhile(() => AudioManager.Instance.IsChannelPlaying(0));
					}

					manoGrafica.SetOscurata(false);

					// TipoAzioneBoss.None comes after a non-lethal hit or from Aspetta and Tappa
					// run without chaining. It only lifts the darkening and starts no new action.
					if(azione != TipoAzioneBoss.None) {
						manoGrafica.AttivaOrologio(direzione == Direzione.Right ? TipoMano.Destra : TipoMano.Sinistra, TipoOrologio.Cronometro, "O");
						// The hands stand still while the boss is still (a tutorial shows) and while the player
						// is dead or respawning; a hand that died or began dying meanwhile picks nothing.
						yield return new WaitWhile(() => boss.isFermo || !boss.controllerLivello.partitaIniziata || boss.controllerLivello.giocatore.isMorto);
						if(!isMorto && !isMorendo) ScegliProssimaAzione();
					}
				}
				yield break;
			}
		}
	}

	public void ScegliProssimaAzione() {

		Debug.Log("ManoBoss.cs => ScegliProssimaAzione()");

		// An inactive hand picks nothing, which ends its chain.
		if(!gameObject.activeSelf) {
			return;
		}

		// Example: a targeted right hand that draws 3 is switched to 2, so it waits instead of
		// firing two meteors.
		int index = UnityEngine.Random.Range(0, azioniPossibili.Length);

		if(direzione == Direzione.Right) {
			// The swap applies only when this hand is the one the boss holds for its side.
			if(boss.manoDestra != null && boss.manoDestra == this) {
				if(bersagliato && (index == 0 || index == 3)) {
					index = 2;
				}
			}
		} else {
			if(boss.manoSinistra != null && boss.manoSinistra == this) {
				if(bersagliato && (index == 0 || index == 3)) {
					index = 2;
				}
			}
		}

		azioniPossibili[index]();
	}
	
	public void IniziaCPU() {
		ScegliProssimaAzione();
	}

	public void Aspetta(bool eseguiAutomaticamenteAzioneDopo = true) {
		StartCoroutine(AspettaCoroutine(eseguiAutomaticamenteAzioneDopo));
	}

	/// <summary>
	/// With chaining, the wait is intervalloTraAzioni seconds of scaled time. Without it the delay
	/// is zero, and AzioneConclusa(None) runs only when neither hand's boss time-up flag is set.
	/// </summary>
	private IEnumerator AspettaCoroutine(bool eseguiAutomaticamenteAzioneDopo = true) {
		// This method sets the Aspetto animator bool and does not clear it.
		manoGrafica.SetStatoAnimazione(StatoAnimazione.Aspetto, true);
		yield return new WaitForSeconds(eseguiAutomaticamenteAzioneDopo ? boss.parametriDifficolta.intervalloTraAzioni : 0f);

		if(!eseguiAutomaticamenteAzioneDopo) {
			if(!boss.tempoScadutoManoDestra && !boss.tempoScadutoManoSinistra) {
				AzioneConclusa(TipoAzioneBoss.None);
			}
		} else {
			AzioneConclusa(TipoAzioneBoss.Aspetta);
		}
	}
	
	public void Spara(int colpi = 1, bool eseguiAutomaticamenteAzioneDopo = true) {
		StartCoroutine(SparaCoroutine(colpi, eseguiAutomaticamenteAzioneDopo));
	}

	/// <summary>
	/// Each shot triggers the animation, waits 0.2 s and then spawns one projectile, so colpi 2
	/// takes 0.4 s. Zero or negative colpi fires nothing.
	/// </summary>
	private IEnumerator SparaCoroutine(int colpi = 1, bool eseguiAutomaticamenteAzioneDopo = true) {
		int colpiOriginali = colpi;

		while(colpi > 0) {
			manoGrafica.SetTriggerAnimazione(TriggerAnimazione.Boss_Spara);
			yield return new WaitForSeconds(0.2f); //aspetto il frame in cui la mano ha il dito quasi incrociato
			GeneraProiettile();
			colpi--;
		}

		// Without chaining, the coroutine ends here and never calls AzioneConclusa, unlike Aspetta
		// and Tappa.
		if(eseguiAutomaticamenteAzioneDopo) {
			yield return new WaitForSeconds(boss.parametriDifficolta.intervalloTraAzioni);
			AzioneConclusa(TipoAzioneBoss.Spara);
		}
	}

	public void Tappa(bool eseguiAutomaticamenteAzioneDopo = true) {
		StartCoroutine(TappaCoroutine(eseguiAutomaticamenteAzioneDopo));
	}

	private IEnumerator TappaCoroutine(bool eseguiAutomaticamenteAzioneDopo = true) {
		// The right hand plays the Tappo animation and the left one SpaccioTappo.
		if(direzione == Direzione.Right) {
			manoGrafica.SetStatoAnimazione(StatoAnimazione.Tappo, true);
		}
		if(direzione == Direzione.Left) {
			manoGrafica.SetStatoAnimazione(StatoAnimazione.SpaccioTappo, true);
		}
		// The plug caps the player's launcher on this side; the launcher watch on his wrist counts
		// down to the uncap.
		ManoGrafica manoGiocatore = bersaglioProiettili.GetComponent<Mano>().manoGrafica;
		// The cap lasts tempoTappo from the difficulty; the wait below follows the same rules as
		// AspettaCoroutine.
		manoGiocatore.orologio.lanciaRazzi.Tappa(boss.parametriDifficolta.tempoTappo);
		manoGiocatore.AttivaOrologio(manoGiocatore.tipo, TipoOrologio.Lanciarazzi);
		particellaTappa.Play();
		AudioManager.Instance.Play(suonoTappo);
		yield return new WaitForSeconds(eseguiAutomaticamenteAzioneDopo ? boss.parametriDifficolta.intervalloTraAzioni : 0f);

		if(!eseguiAutomaticamenteAzioneDopo) {
			if(!boss.tempoScadutoManoDestra && !boss.tempoScadutoManoSinistra) {
				AzioneConclusa(TipoAzioneBoss.None);
			}
		} else {
			AzioneConclusa(TipoAzioneBoss.Tappa);
		}
	}

	private ProiettileBoss PrendiProiettile(GameObject oggetto) {
		return oggetto.GetComponent<ProiettileBoss>();
	}

    /// <summary>
    /// The hit counts only while the hand is locked or dying and a boss is set. The explosion copy
    /// is parented to this hand and moved to posizioneColpitoDaMissile. A dying hand passes this
    /// check, but PrendiDanno then ignores it.
    /// </summary>
    public void ColpitoDalMissile(Missile missile)
	{
		Debug.Log("ManoBoss.cs => ManoBoss.cs => ColpitoDalMissile()");
		if(!Bersagliato && !isMorendo) {
			return;
		}
		if(boss != null) {
			// The lock ends with the hit, so the damage below is taken.
			Bersagliato = false;
			
			AudioManager.Instance.Play(suonoSnap);


			
			GameObject particellaAttiva = Instantiate(missile.particelleEsplosione.gameObject, transform);
				
			particellaAttiva.transform.position = posizioneColpitoDaMissile.position;

			PrendiDanno();
		}
	}

	/// <summary>
	/// Example: vita 2 drops to 1, and AzioneConclusa(None) lifts the darkening; the next hit takes
	/// 1 to 0 and calls Muori. boss.ManoColpita runs before the decrement, and the hit sound plays
	/// on both paths.
	/// </summary>
	public void PrendiDanno()
	{
		Debug.Log("ManoBoss.cs => PrendiDanno()");
		// Damage is ignored while the hand is dying or targeted; the boss hears of each hit and the
		// last unit of health kills the hand.
		if(!isMorendo && !bersagliato) {
			boss.ManoColpita(this);
			vita--;

			if(vita <= 0) Muori();
			else AzioneConclusa(TipoAzioneBoss.None);

			AudioManager.Instance.Play(suonoColpita);
		}
	}

	public void Muori() {
		StartCoroutine(MuoriCoroutine());
	}

	/// <summary>
	/// Switches to the rolling death animation and flashes. After 0.07 s of real time it marks the
	/// hand dying and sets boss.isFermo, which holds any hand waiting in AzioneConclusaCoroutine.
	/// The final AzioneConclusa then carries the hand to dead.
	/// </summary>
	private IEnumerator MuoriCoroutine() {

		manoGrafica.SetOscurata(false);
		
		manoGrafica.SetTriggerAnimazione(TriggerAnimazione.Reset);
		manoGrafica.SetStatoAnimazione(StatoAnimazione.MuoriRotolando, true);
		
		manoGrafica.SetDanneggiato();
		yield return new WaitForSecondsRealtime(0.07f);
		manoGrafica.SetMaterial(manoGrafica.mesh, manoGrafica.materialeDannoIstantaneo);
		isMorendo = true;
		boss.isFermo = true;
		AzioneConclusa(TipoAzioneBoss.Muori);
	}
}
