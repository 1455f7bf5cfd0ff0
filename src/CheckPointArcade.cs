using NaughtyAttributes;
using System.Collections;
using TMPro;
using UnityEngine;

public class CheckPointArcade : MonoBehaviour
{
	public float distanzaCheckPoint;
	public ControllerLivello controllerLivello;
	public EditorLivelli editorLivelli;
	[Header("Scritte")]
	public ParticleSystem particelle;
	public TMP_Text scrittaMetriPercorsi;
	public GameObject mesh;
	public AudioClip suonoPalloncinoScoppiato;
	[EnableInPlayMode]
	[ButtonInspector(nameof(Stappa))]
	[SerializeField]
	private bool inspector_bottone_18;
	private bool isStappando;
	private float posizioneCambioDescrizioneBlocco;

	public void Inizializza()
	{
		// The balloon pops when the centre of the hands reaches its own height.
		posizioneCambioDescrizioneBlocco = transform.position.y;
	}

	void Update()
	{
		if (controllerLivello.partitaIniziata && !isStappando)
		{
			AggiornaScritta();

			// When the player passes the trigger, the balloon moves onto a hand and the object is
			// destroyed after 2 seconds. isStappando stops this from running again.
			if (controllerLivello.giocatore.posizioneAttuale.y >= posizioneCambioDescrizioneBlocco)
			{
				// The higher hand, the one that reached the balloon, gets the effect.
				float quantoCorreManoDestra = controllerLivello.giocatore.manoDestra.transform.position.y - controllerLivello.giocatore.manoSinistra.transform.position.y;
				if (quantoCorreManoDestra < 0) particelle.transform.SetParent(controllerLivello.giocatore.manoSinistra.transform);
				else particelle.transform.SetParent(controllerLivello.giocatore.manoDestra.transform);
				mesh.transform.SetParent(particelle.transform);
				particelle.transform.localPosition = Vector3.zero;
				mesh.transform.localPosition = Vector3.zero;
				particelle.gameObject.SetActiveSeNecessario(true);
				mesh.gameObject.SetActiveSeNecessario(true);
				isStappando = true;
				Destroy(gameObject, 2);
			}
		}
	}

	private void Stappa()
	{
		StartCoroutine(StappaCoroutine());
	}

	private IEnumerator StappaCoroutine()
	{
		particelle.gameObject.SetActiveSeNecessario(true);
		isStappando = true;
		AudioManager.Instance.Play(suonoPalloncinoScoppiato);
		// Waits one frame so the particles and sound start before the balloon goes.
		yield return null;
		yield return new WaitForSeconds(0.35f);
		mesh.SetActiveSeNecessario(false);
		yield return new WaitForSeconds(1.5f);
		Destroy(gameObject);
	}

	private void AggiornaScritta()
	{
		// Each checkpoint, distanzaCheckPoint above the last, is one more day of climbing from the
		// spawn. A value of 0 shows "Oggi" and 1 uses the singular form.
		int numeroGiorniDistanza = Mathf.RoundToInt((transform.position.y - controllerLivello.spawnPiolo.transform.position.y) / distanzaCheckPoint);

		if (numeroGiorniDistanza == 0)
		{
			scrittaMetriPercorsi.text = "Oggi";
		}
		else
		{
			scrittaMetriPercorsi.text = (numeroGiorniDistanza == 1) ? numeroGiorniDistanza + " Giorno" : numeroGiorniDistanza + " Giorni";
		}
	}

	void OnDrawGizmos()
	{
		Gizmos.DrawWireSphere(mesh.transform.position, 1);
	}
}
