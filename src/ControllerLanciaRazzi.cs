using UnityEngine;
using System.Collections;
using DG.Tweening;

public class ControllerLanciaRazzi : MonoBehaviour
{
	// Public
	public PoolSystem poolMissiliSinistra;
	public PoolSystem poolMissiliDestra;
	[ReadOnly] public LanciaRazzi lanciaRazziDestra;
	[ReadOnly] public LanciaRazzi lanciaRazziSinistra;
	public ParticleSystem particellaEsplosione;
	// Private
	private bool isInizializzando;
	private Giocatore giocatore;
	[ReadOnly] public bool inizializzato;
	[EnableInPlayMode, ButtonInspector]
	[SerializeField] private bool inspector_bottone_12;
	[EnableInPlayMode, ButtonInspector]
	[SerializeField] private bool inspector_bottone1_12;
	// Private
	private Missile[] listaMissiliDestra;
	private Missile[] listaMissiliSinistra;

	public void Inizializza(Giocatore giocatore)
	{
		StartCoroutine(InizializzaCoroutine(giocatore));
	}

	private IEnumerator InizializzaCoroutine(Giocatore giocatore)
	{
		// Each hand's launcher is the one on its wrist watch.
		isInizializzando = true;
		this.giocatore = giocatore;

		// Crea pool
		poolMissiliDestra.Inizializza();
		poolMissiliSinistra.Inizializza();
		listaMissiliDestra = System.Array.ConvertAll(poolMissiliDestra.oggettiPool, oggetto => GetMissileComponent(oggetto, Direzione.Right));
		listaMissiliSinistra = System.Array.ConvertAll(poolMissiliSinistra.oggettiPool, oggetto => GetMissileComponent(oggetto, Direzione.Left));

		// Assegna lanciarazzi
		lanciaRazziDestra = giocatore.manoDestra.manoGrafica.orologio.lanciaRazzi;
		lanciaRazziSinistra = giocatore.manoSinistra.manoGrafica.orologio.lanciaRazzi;
		lanciaRazziDestra.Inizializza(poolMissiliDestra, giocatore.controllerLivello.ambientazioneDaUsare, listaMissiliDestra);
		lanciaRazziSinistra.Inizializza(poolMissiliSinistra, giocatore.controllerLivello.ambientazioneDaUsare, listaMissiliSinistra);

		// Attendi 1 frame
		yield return null;

		isInizializzando = false;
		inizializzato = true;
	}

	// Assegna razzo pool, lo schiera e lo disabilita
	public Missile GetMissileComponent(GameObject oggetto, Direzione direzione)
	{
		Missile missile;

		switch (direzione)
		{
			case Direzione.Right:
				missile = oggetto.GetComponent<Missile>();
				break;
			case Direzione.Left:
				missile = oggetto.GetComponent<Missile>();
				break;
			default:
				missile = null;
				break;
		}
		return missile;
	}

	// Spara i missili in una determinata direzione
	public bool Spara(Direzione lato)
	{
		bool colpitoBersaglio = false;

		// Effettua raycast per puntare il missile nella posizione colpita, altrimenti lo miri su un attorno al giocatore
		RaycastHit hit; Vector3 direzione;

		Ray ray = giocatore.controllerCamera.telecamera.ViewportPointToRay(new Vector3(lato == Direzione.Right ? 0.75f : 0.25f, 0.5f, 0f));
		// Aims at whatever the ray through the middle of the side's half of the screen hits; on a
		// miss it aims from the player toward the camera and there is no target to launch at.
		bool colpito = Physics.Raycast(ray, out hit);
		direzione = colpito ? (hit.point - giocatore.transform.position).normalized : (giocatore.controllerCamera.telecamera.transform.position - giocatore.transform.position).normalized;
		IBersaglioPerMissile bersaglio = colpito ? hit.collider.GetComponentInParent<IBersaglioPerMissile>() : null;

		// A shot into the cap jams the launcher, which explodes at the end of the jam.
		LanciaRazzi lanciaRazzi = lato == Direzione.Right ? lanciaRazziDestra : lanciaRazziSinistra;
		if (lanciaRazzi.isTappato && !lanciaRazzi.isIngorgato) lanciaRazzi.Ingorga(LanciarazziEsploso);

		// Spara
		switch (lato)
		{
			case Direzione.Left:

				// Assumes the pooled object carries a Missile.
				GameObject oggettoSinistra = poolMissiliSinistra.GetItemDisponibile();
				// With every missile of the side in flight the launcher has nothing to fire.
				if (oggettoSinistra == null) break;
				Missile missileSinistra = GetMissileComponent(oggettoSinistra, Direzione.Left);

				missileSinistra.colpoEffettuato = false;
				missileSinistra.transform.position = lanciaRazziSinistra.cannone.transform.position;
				missileSinistra.transform.forward = direzione;
				missileSinistra.gameObject.SetActive(true);
				// True when the launcher took the shot; the missile flies to the target by itself.
				colpitoBersaglio = bersaglio != null && lanciaRazziSinistra.Lancia(bersaglio);
				// A missile that did not leave goes back to the pool.
				if (!colpitoBersaglio) missileSinistra.gameObject.SetActive(false);

				break;
			case Direzione.Right:

				GameObject oggettoDestra = poolMissiliDestra.GetItemDisponibile();
				// With every missile of the side in flight the launcher has nothing to fire.
				if (oggettoDestra == null) break;
				Missile missileDestra = GetMissileComponent(oggettoDestra, Direzione.Right);

				missileDestra.colpoEffettuato = false;
				missileDestra.transform.position = lanciaRazziDestra.cannone.transform.position;
				missileDestra.transform.forward = direzione;
				missileDestra.gameObject.SetActive(true);
				colpitoBersaglio = bersaglio != null && lanciaRazziDestra.Lancia(bersaglio);
				// A missile that did not leave goes back to the pool.
				if (!colpitoBersaglio) missileDestra.gameObject.SetActive(false);

				break;
		}

		return colpitoBersaglio;
	}

	// Effetto esplosione
	public void LanciarazziEsploso()
	{
		StartCoroutine(LanciarazziEsplosoCoroutine());
	}
	private IEnumerator LanciarazziEsplosoCoroutine()
	{
		// Delayed to the end of the frame before the effect starts.
		yield return new WaitForEndOfFrame();

		particellaEsplosione.gameObject.SetActive(true);
		particellaEsplosione.Play();
		// Placed at a fixed world position, not at the missile, then risen two units over six
		// seconds and hidden on completion.
		particellaEsplosione.transform.position = new Vector3(0f, .25f, 0f);
		particellaEsplosione.transform.DOMoveY(particellaEsplosione.transform.position.y + 2, 6).SetEase(Ease.OutSine).OnComplete(() =>
		{
			particellaEsplosione.Stop();
			particellaEsplosione.gameObject.SetActive(false);
		});
	}
}
