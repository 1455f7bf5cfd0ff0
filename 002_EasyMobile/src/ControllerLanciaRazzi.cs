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
		// Only the LanciaRazziPrincipale hand on each side assigns a launcher; if several match,
		// the last one wins, and if none does the launcher stays null and Spara fails.
		this.giocatore = giocatore;

		// Crea pool
		listaMissiliDestra = poolMissiliDestra.CreaPool<Missile>();
		listaMissiliSinistra = poolMissiliSinistra.CreaPool<Missile>();

		// Assegna lanciarazzi
		foreach (ManoDestra manoDestra in giocatore.manoDestra._mano)
		{
			switch (manoDestra.nomeMano)
			{
				case NomeLanceRazzi.LanciaRazziPrincipale:
					lanciaRazziDestra = manoDestra.canna.GetComponent<LanciaRazzi>();
					break;
			}
		}
		foreach (ManoSinistra manoSinistra in giocatore.manoSinistra._mano)
		{
			switch (manoSinistra.nomeMano)
			{
				case NomeLanceRazzi.LanciaRazziPrincipale:
					lanciaRazziSinistra = manoSinistra.canna.GetComponent<LanciaRazzi>();
					break;
			}
		}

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
			case Direzione.Destra:
				missile = oggetto.GetComponent<Missile>();
				break;
			case Direzione.Sinistra:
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

		Ray ray = giocatore.cameraTracker.telecamera.ViewportPointToRay(Vector3.one * 0.5f);
		// Aims at whatever the screen centre ray hits; on a miss it aims from the player toward
		// the camera.
		direzione = (Physics.Raycast(ray, out hit)) ? (hit.point - giocatore.transform.position).normalized : (giocatore.cameraTracker.telecamera.transform.position - giocatore.transform.position).normalized;

		// Spara
		switch (lato)
		{
			case Direzione.Sinistra:

				// Assumes the pooled object carries a Missile; a missing component makes the next
				// lines throw.
				Missile missileSinistra = GetMissileComponent(poolMissiliSinistra.ReferenziaOggettoPool(), Direzione.Sinistra);

				missileSinistra.colpoEffettuato = false;
				missileSinistra.transform.position = lanciaRazziSinistra.boccaCanna.transform.position;
				missileSinistra.transform.forward = direzione;
				// Always false here, since it was cleared just above and nothing in this method
				// sets it.
				colpitoBersaglio = missileSinistra.colpoEffettuato;

				break;
			case Direzione.Destra:

				Missile missileDestra = GetMissileComponent(poolMissiliDestra.ReferenziaOggettoPool(), Direzione.Destra);

				missileDestra.colpoEffettuato = false;
				missileDestra.transform.position = lanciaRazziDestra.boccaCanna.transform.position;
				missileDestra.transform.forward = direzione;
				colpitoBersaglio = missileDestra.colpoEffettuato;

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
