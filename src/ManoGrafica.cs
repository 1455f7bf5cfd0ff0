/*
 * Shows one hand's graphics and drives its animator, materials and wrist watch. Inizializza
 * instantiates the base hand prefab only on the first call and reuses its SkinMano afterwards. It
 * points animator and mesh at that SkinMano and stores the skin's material array as
 * materialiNormali, which damage flashes return to. Animation setters map enum values onto named
 * animator bools and triggers. Material methods either put one material in every mesh slot or
 * write shader floats on the skin's burnt and electrified materials. The shop helpers rotate the
 * hand and reload it from a wheel entry.
 */
using System.Collections;
using System.Collections.Generic;
using MoreMountains.NiceVibrations;
using UnityEngine;

public class ManoGrafica : MonoBehaviour
{
	[Header("Orologio")]
	public Animator animator;

	//Lato della mano mostrata
	public TipoMano tipo;

	//Distanza (locale) del movimento della grafica della mano rispetto al piolo
	public float distanzaOffset = 1f;


	[Space, Header("Orologio")]
	public OrologioDaPolso orologio;

	
	[Header("Particelle")]
	public ParticleSystem particelleRage;
	public ParticleSystem particelleRageEsplosione;
	
	[Space, Header("Material Mano")]
	public Material materialeBruciato;
	public Material materialeOscurato;
	public Material materialeDannoIstantaneo;

	[ReadOnly]
	public SkinnedMeshRenderer mesh;
	[ReadOnly]
	public Material[] materialiNormali;

	private Coroutine coroutineDanneggiato;

	//Fotogramma e stato dell'animazione della mano (2 bruciata, 3 bucata, 5 ghiacciata)
	[ReadOnly]
	public int indiceSprite, statoSprite;

	[Space, Header("Inizializza")]
	public bool inizializzaOnStart;
	[EnableIf(EnableIfAttribute.ConditionType.IsFalse, "inizializzaOnStart")]
	public Skin skin;


	public GameObject manoBaseDaDuplicare;
	[HideInInspector]
	public SkinMano scriptSkin;
    private bool isDanneggiando;

    void Start()
    {
        if(inizializzaOnStart) {
			Inizializza(skin);
		}
	}

	/// <summary>
	/// Child 0 is hidden when attivaTextureBascoSpark is off and child 1 when it is on; with the
	/// flag set, slot 1 also receives textureRetro. This must run before any method that reads
	/// scriptSkin.
	/// </summary>
	public void Inizializza(Skin skin) {
		
		if(scriptSkin == null) {
			GameObject mano = Instantiate(manoBaseDaDuplicare, transform);
			mano.transform.localPosition = Vector3.zero;
			scriptSkin = mano.GetComponent<SkinMano>();

			if(!scriptSkin.attivaTextureBascoSpark) {
				mano.transform.GetChild(0).gameObject.SetActive(false);
			} else {
				mano.transform.GetChild(1).gameObject.SetActive(false);
			}
		}

		animator = scriptSkin.animatorMano;
		mesh = scriptSkin.meshRenderer;

		if(!scriptSkin.attivaTextureBascoSpark) {
			scriptSkin.materialiMano[0].mainTexture = scriptSkin.texture;
		} else {
			scriptSkin.materialiMano[0].mainTexture = scriptSkin.texture;
			scriptSkin.materialiMano[1].mainTexture = scriptSkin.textureRetro;
		}

		mesh.materials = scriptSkin.materialiMano;
		
		// materialiNormali refers to the skin's own array, so SetMaterial with it restores exactly
		// these materials.
		materialiNormali = scriptSkin.materialiMano;
	}

	public void SetAnimationSpeed(float velocita) {
		animator.speed = velocita;
	}

	/// <summary>
	/// Only the listed states change anything; MuoviMano sets the _DA or _SA bool depending on
	/// tipo.
	/// </summary>
	public void SetStatoAnimazione(StatoAnimazione stato, bool valore) {
		if(stato == StatoAnimazione.MuoviMano) {
			if(IsDestra()) {
				animator.SetBool("MuoviMano_DA", valore);
			}
			if(IsSinistra()) {
				animator.SetBool("MuoviMano_SA", valore);
			}
		}
		if(stato == StatoAnimazione.Aspetto) {
			animator.SetBool("Aspetto", valore);
		}
		if(stato == StatoAnimazione.Tappo) {
			animator.SetBool("Tappo", valore);
		}
		if(stato == StatoAnimazione.SpaccioTappo) {
			animator.SetBool("SpaccioTappo", valore);
		}
		if(stato == StatoAnimazione.MuoriRotolando) {
			animator.SetBool("MuoriRotolando", valore);
		}
	}

	public void SetStatoAnimazione(StatoAnimazione stato, bool valore, float velocitaAnimazione) {
		// The speed is restored before returning, so velocitaAnimazione is in force only during
		// this call.
		float oldSpeed = animator.speed;
		animator.speed = velocitaAnimazione;

		if(stato == StatoAnimazione.MuoviMano) {
			if(IsDestra()) {
				animator.SetBool("MuoviMano_DA", valore);
			}
			if(IsSinistra()) {
				animator.SetBool("MuoviMano_SA", valore);
			}
		}
		if(stato == StatoAnimazione.Aspetto) {
			animator.SetBool("Aspetto", valore);
		}
		if(stato == StatoAnimazione.Tappo) {
			animator.SetBool("Tappo", valore);
		}
		if(stato == StatoAnimazione.SpaccioTappo) {
			animator.SetBool("SpaccioTappo", valore);
		}
		if(stato == StatoAnimazione.MuoriRotolando) {
			animator.SetBool("MuoriRotolando", valore);
		}

		animator.speed = oldSpeed;
	}

	public void SetTriggerAnimazione(TriggerAnimazione trigger) {
		if(trigger == TriggerAnimazione.Boss_Spara) {
			animator.SetTrigger("Spara");
		}
		if(trigger == TriggerAnimazione.Reset) {
			animator.SetTrigger("ResetAnimazioni");
		}
	}

	/// <summary>
	/// Clears all six animator bools the setters use and leaves triggers alone.
	/// </summary>
	public void BloccaAnimazioni() {
		animator.SetBool("MuoviMano_DA", false);
		animator.SetBool("MuoviMano_SA", false);
		animator.SetBool("Aspetto", false);
		animator.SetBool("Tappo", false);
		animator.SetBool("SpaccioTappo", false);
		animator.SetBool("MuoriRotolando", false);
	}

	/// <summary>
	/// Time.timeScale 0.5 halves scaled time for the whole game and stays until something else sets
	/// it; real-time waits such as the damage flash are unaffected. The burn shader values go on
	/// the skin's manoBruciataMaterial, and then every slot is switched to materialeBruciato.
	/// </summary>
	public void SetBruciato(float delay = 0f, float velocitaBruciatura = 2f) {
		particelleRage.gameObject.SetActive(false);
		particelleRageEsplosione.gameObject.SetActive(false);

		Time.timeScale = 0.5f;

		scriptSkin.manoBruciataMaterial.SetFloat("Delay", delay);
		scriptSkin.manoBruciataMaterial.SetFloat("Bruciata", 1f);
		scriptSkin.manoBruciataMaterial.SetFloat("BruciaturaVelocita", velocitaBruciatura);
		SetMaterial(mesh, materialeBruciato);
	}

	public void SetElettrizzato(bool valore) {
		// A value of 1 on both materials turns the electrified look on and 0 turns it off;
		// SetOscurata writes the same property.
		scriptSkin.manoElettrizzataMaterial.SetFloat("OscurataOElettrizzata", (valore) ? 1f : 0f);
		scriptSkin.manoBruciataMaterial.SetFloat("OscurataOElettrizzata", (valore) ? 1f : 0f);
	}

	public void SetDanneggiato(float durata = 0.12f) {
		StartCoroutine(SetDanneggiatoCoroutine(durata));
	}

	/// <summary>
	/// The flash lasts 0.07 s of real time, so its length holds under any timeScale. Afterwards it
	/// restores materialiNormali and hides orologioDanni.
	/// </summary>
	private IEnumerator SetDanneggiatoCoroutine(float durata = 0.12f) {

		scriptSkin.orologioDanni.SetActive(true);

		isDanneggiando = true;
		
		SetMaterial(mesh, materialeDannoIstantaneo);

		yield return new WaitForSecondsRealtime(0.07f);

		SetMaterial(mesh, materialiNormali);
		
		scriptSkin.orologioDanni.SetActive(false);
		
		isDanneggiando = false;
	}

	public void SetRageMode(bool valore) {
		particelleRage.gameObject.SetActive(valore);
		particelleRageEsplosione.gameObject.SetActive(valore);
	}

	public void EvidenziaMano(float valoreManoEvidenziata) {
		// Every material of the hand gets the highlight value.
		foreach(Material materiale in mesh.materials) {
			materiale.SetFloat("Evidenzia", valoreManoEvidenziata);
		}
	}

	/// <summary>
	/// Imposta il fotogramma dell'animazione della mano (index) e il suo stato: 2 bruciata, 3 bucata, 5 ghiacciata.
	/// </summary>
	public void SetAnimatoreSprite(int index, int stato = 0) {
		indiceSprite = index;
		statoSprite = stato;
	}

	public void PlayTapTapFinale() {
		animator.SetTrigger("TapTapFinale");
	}

	/// <summary>
	/// Vibrazione della mano: un haptic leggero e la grafica che trema per qualche frame.
	/// </summary>
	public IEnumerator CoroutineVibraMano() {
		MMVibrationManager.Haptic(HapticTypes.LightImpact);

		// For six frames the hand is offset by a random point within radius distanzaOffset × 0.05,
		// which is 0.05 units at the default, and then the start position is restored. The caller
		// must run this with StartCoroutine.
		Vector3 posizioneIniziale = transform.localPosition;

		for(int i = 0; i < 6; i++) {
			transform.localPosition = posizioneIniziale + (Vector3)(Random.insideUnitCircle * distanzaOffset * 0.05f);
			yield return null;
		}

		transform.localPosition = posizioneIniziale;
	}

	public void SetMaterial(SkinnedMeshRenderer mesh, Material material) {
		// A fresh array is built and assigned because Renderer.materials returns a copy, so
		// editing its entries would not reach the renderer. Example: a mesh with two slots gets
		// the same material in both.
		Material[] materialiBruciati = new Material[mesh.materials.Length];

		for(int i = 0; i < materialiBruciati.Length; i++) {
			materialiBruciati[i] = material;
		}

		mesh.materials = materialiBruciati;
	}

	public void SetMaterial(SkinnedMeshRenderer mesh, Material[] material) {
		mesh.materials = material;
	}

	public void SetOscurata(bool valore) {
		// Darkening writes 0.5 on the electrified material and 0.571 on the burnt one. False
		// writes 0 on both, which also clears SetElettrizzato.
		scriptSkin.manoElettrizzataMaterial.SetFloat("OscurataOElettrizzata", (valore) ? 0.5f : 0f);
		scriptSkin.manoBruciataMaterial.SetFloat("OscurataOElettrizzata", (valore) ? 0.571f : 0f);
	}

	public void AttivaOrologio(TipoMano tipoMano, TipoOrologio tipoOrologio = TipoOrologio.Cronometro, string scrittaIniziale = null) {
		// Each call passes fresh default settings to the watch.
		OrologioDaPolso.Impostazioni impostazioni = new OrologioDaPolso.Impostazioni();

		orologio.AttivaOrologioSeNonInUso(tipoMano, tipoOrologio, impostazioni, scrittaIniziale);
	}

	public bool IsDestra() {
		return tipo == TipoMano.Destra;
	}

	public bool IsSinistra() {
		return tipo == TipoMano.Sinistra;
	}

	/// <summary>
	/// Ruota della ruota del negozio: la mano si gira verso destra (verso il centro), verso sinistra, o sta dritta.
	/// </summary>
	public void ImpostaDestra() {
		// The rotations are about local z only: -90 degrees, 90 degrees, or none.
		transform.localRotation = Quaternion.Euler(0f, 0f, -90f);
	}

	public void ImpostaSinistra() {
		transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
	}

	public void ImpostaDritta() {
		transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Mostra la mano sbloccata con la mano della lista all'indice inizio più un indice a caso tra da (incluso) e a (escluso);
	/// con la sola lista, la prima.
	/// </summary>
	public void ImpostaManoSbloccata(List<MenuShop.ManoNellaRuota> lista, int inizio = 0, int da = 0, int a = 1) {
		// Example: inizio 4, da 0 and a 3 draw an index from 4 to 6, clamped to Count - 1, so a
		// five-entry list gives 4. With the defaults, Random.Range(0, 1) gives 0 and the first
		// entry. An empty list makes the index -1 and throws.
		MenuShop.ManoNellaRuota mano = lista[Mathf.Min(inizio + Random.Range(da, a), lista.Count - 1)];
		tipo = mano.tipo;
		skin = mano.skin;
		Inizializza(skin);
		SetOscurata(false);
	}
}
