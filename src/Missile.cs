/*
 * Flies a missile toward an IBersaglioPerMissile along a path built from a CurvaBezier and reports
 * the hit. Lancia locks the target and then starts the flight coroutine, which first runs the
 * flame-then-smoke effect. Until durataMassimaViaggio, the missile steers toward a corrected curve
 * point bent toward the target. After that it flies straight along its right axis and detonates
 * once it is close to the target. Both a hit and the end of the time range lead to Esplodi, which
 * plays the explosion and then deactivates the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Missile : MonoBehaviour
{
	[Header("Impostazioni Movimento")]
	public AnimationCurve curvaAnimazioneTraiettoria;
	public float tempoPrimaDiAccendereFumo;

	private float durataMassimaViaggio;
	private float distanzaMassimaBersaglio;

	[Header("Particelle")]
	public ParticleSystem fumo;
	public ParticleSystem particelleFiamme;
	public ParticleSystem particelleEsplosione;

	public Transizione transizione;



	private Coroutine coroutineAccendiFumo;

	private bool isAccendendoFumo;

	public bool attivo;


	public CurvaBezier traiettoria;
	private float differenzialeDirezione;

	public void Lancia(CurvaBezier traiettoria, IBersaglioPerMissile bersaglio)
	{
		// Setting these first is what lets the target accept ColpitoDalMissile later, and lets
		// ManoBoss ignore other damage during the flight.
		bersaglio.MissileCheMiBersaglia = this;
		bersaglio.Bersagliato = true;
		StartCoroutine(LanciaCoroutine(traiettoria, bersaglio));
	}

	private IEnumerator LanciaCoroutine(CurvaBezier traiettoria, IBersaglioPerMissile bersaglio) {

		// Relaunching during the flame phase stops the old timer, so the flame phase starts over.
		if(isAccendendoFumo) {
			StopCoroutine(coroutineAccendiFumo);
		}

		coroutineAccendiFumo = StartCoroutine(AccendiFumoCoroutine());

		transform.position = traiettoria.puntoInizialeTransform.position;
		
		this.traiettoria = traiettoria;

		Transform mio = transform;

		durataMassimaViaggio = durataViaggio;

		// 9999 marks the closest distance as not yet recorded.
		distanzaMassimaBersaglio = 9999f; //raggio minimo prima della detonazione
		float distanzaMassimaAllInizio = 1f; //raggio minimo a cui iniziare a seguire la nuova destinazione

		bool overShootato = false; //quando finisce la curva di accelerazione mi stampo contro il muro

		float velocitaBase = 1;
		float velocitaGlobale = velocitaBase;

		{
			float deltaX = bersaglio.PrendiTransform.position.x - traiettoria.manigliaInizialeTransform.position.x;
			float deltaY = bersaglio.PrendiTransform.position.y - traiettoria.manigliaInizialeTransform.position.y;

			// Atan of dy/dx gives -90 to 90 degrees, so opposite directions from the handle give
			// the same angle.
			float angoloBersaglio = Mathf.Atan(deltaY/deltaX) * Mathf.Rad2Deg;
			float angoloDifferenza = angoloBersaglio - traiettoria.manigliaInizialeTransform.rotation.eulerAngles.z;

			differenzialeDirezione = angoloDifferenza;
		}
		
		RaycastHit raggio;
		
		// If the ray hits nothing, raggio keeps its default point at the world origin, and
		// direzioneOriginale then points from the start toward it.
		Physics.Raycast(traiettoria.manigliaInizialeTransform.position, traiettoria.manigliaInizialeTransform.up, out raggio, Mathf.Infinity);

		Vector3 direzioneOriginale = Vector3.Normalize(raggio.point - traiettoria.puntoInizialeTransform.position);

		Vector3 direzioneFinaleOriginale = Vector3.Normalize(traiettoria.manigliaFinaleTransform.position - traiettoria.manigliaInizialeTransform.position);


		// The loop takes one step per frame because it yields WaitForEndOfFrame. velocitaGlobale
		// reads the curve at t / durataMassimaViaggio, so with a 2 s duration t = 1 samples it at
		// 0.5.
		for(float t = tempoMinimo; t <= tempoMassimo; t += velocita * Time.deltaTime) {
			velocitaGlobale = velocitaBase * curvaAnimazioneTraiettoria.Evaluate(t / durataMassimaViaggio);
			overShootato = t >= durataMassimaViaggio;

			if(!overShootato) {
				//se non ho overshootato non devo cercare un nuovo bersaglio

				Vector3 posizioneTraiettoriaRispettoAPunto = mio.position - direzioneOriginale * Vector3.Distance(traiettoria.puntoInizialeTransform.position, traiettoria.manigliaInizialeTransform.position);
				Vector3 posizioneTraiettoriaCorretta = posizioneTraiettoriaRispettoAPunto + direzioneFinaleOriginale * Vector3.Distance(traiettoria.puntoInizialeTransform.position, traiettoria.manigliaInizialeTransform.position);
				Vector3 posizioneTraiettoriaCorrettaNormalizzata = Vector3.Normalize(posizioneTraiettoriaCorretta - mio.position); //posizone dove io devo stare

				Vector3 posizioneTraiettoriaCorrettaCorpoDestinazione = (bersaglio.PrendiTransform.position - posizioneTraiettoriaCorretta);

				// The pull grows with the square of the remaining distance: 5 units away gives
				// length 1, and 10 units gives length 4.
				Vector3 differenzaDiDestinazione = posizioneTraiettoriaCorrettaCorpoDestinazione * Vector3.Distance(posizioneTraiettoriaCorretta, bersaglio.PrendiTransform.position) / 25;
				Vector3 posizioneTraiettoriaCorrettaNormalizzataConDifferenzaDiDestinazione = Vector3.Normalize(differenzaDiDestinazione + posizioneTraiettoriaCorretta - mio.position);


				Vector3 direzioneIstantanea = posizioneTraiettoriaCorrettaNormalizzata;
				Vector3 direzioneIstantanea2 = posizioneTraiettoriaCorrettaNormalizzataConDifferenzaDiDestinazione;

				Vector3 angoli = AngoliDaDirezione(direzioneIstantanea);
				Vector3 angoli2 = AngoliDaDirezione(direzioneIstantanea2);
				
				// Negative z is wrapped into 0..360, so -30 becomes 330 before the slerp at five
				// times deltaTime.
				float angolo2ZPositivo = (angoli2.z < 0) ? angoli2.z + 360 : angoli2.z;

				mio.rotation = Quaternion.Slerp(mio.rotation, Quaternion.Euler(angoli2.x, angoli2.y, angolo2ZPositivo), Time.deltaTime * 5);

				Debug.DrawLine(mio.position, mio.position + (angoli2 * 3f), Color.white);
				Debug.DrawLine(mio.position, mio.position + (angoli * 3f), Color.black);

				Debug.DrawLine(mio.position, mio.position + (fumo.transform.forward * 3f), Color.grey);
				Debug.DrawLine(mio.position, mio.position + (direzioneIstantanea2 * 3f), Color.grey);
				
				Debug.DrawLine(mio.position, mio.position + (direzioneIstantanea * 3f), Color.red);



				
				// Lerp clamps its fraction to 1, so each frame's step is velocitaGlobale × min(1,
				// velocita × deltaTime) along the steered direction.
				mio.position = Vector3.Lerp(mio.position, mio.position + (direzioneIstantanea2 * velocitaGlobale), velocita * Time.deltaTime);
				
			} else {
				
				// Past the duration, the missile stops steering and moves along its right axis.
				mio.position = mio.position + (mio.right * velocitaGlobale) * 1 * velocita * Time.deltaTime;

			}
			

			Debug.DrawLine(mio.position, traiettoria.puntoInizialeTransform.position, Color.blue, 1);
			Debug.DrawLine(mio.position, bersaglio.PrendiTransform.position, Color.green, 1);


			// Detonation is tested only after overshooting, and only outside the circle around the
			// initial handle whose radius is the start-to-handle distance.
			if(Vector3.Distance(traiettoria.manigliaInizialeTransform.position, mio.position) >= Vector3.Distance(traiettoria.puntoInizialeTransform.position, traiettoria.manigliaInizialeTransform.position)) {
				if(overShootato) {
					if(Vector3.Distance(mio.position, bersaglio.PrendiTransform.position) <= distanzaMassimaAllInizio && distanzaMassimaBersaglio == 9999f) {
						distanzaMassimaBersaglio = Vector3.Distance(mio.position, bersaglio.PrendiTransform.position);
					}

					// Traced: at 0.8 units the first test records 0.8 and this test passes at
					// once, so the hit lands on the first overshot frame within 1 unit.
					if(Vector3.Distance(mio.position, bersaglio.PrendiTransform.position) >= distanzaMassimaBersaglio && distanzaMassimaBersaglio != 9999f) {
						colpoEffettuato = true;
						bersaglio.ColpitoDalMissile(this);
						StartCoroutine(Esplodi());
						yield break;
					}
				}
			}

			yield return new WaitForEndOfFrame();
		}

		// Flight time over without meeting the target: the missile ends against the wall.
		StartCoroutine(Esplodi());
	}

	private IEnumerator AccendiFumoCoroutine() {
		attivo = true;
		isAccendendoFumo = true;
		particelleFiamme.Play();
		yield return new WaitForSecondsRealtime(tempoPrimaDiAccendereFumo);
		particelleFiamme.Stop();
		fumo.Play();
		isAccendendoFumo = false;
	}

	private IEnumerator Esplodi() {
		particelleFiamme.gameObject.SetActive(false);
		fumo.gameObject.SetActive(false);
		particelleEsplosione.Play();
		// Example: a 1 s explosion shows the transition after 0.2 s and resets after another 0.8
		// s; real-time waits ignore timeScale.
		yield return new WaitForSecondsRealtime(particelleEsplosione.main.duration / 5);
		transizione.gameObject.SetActive(true);
		// Once the explosion is over the missile is free again and goes back to its pool.
		yield return new WaitForSecondsRealtime(particelleEsplosione.main.duration * 4 / 5);
		particelleFiamme.gameObject.SetActive(true);
		fumo.gameObject.SetActive(true);
		transizione.gameObject.SetActive(false);
		attivo = false;
		gameObject.SetActive(false);
	}
}
