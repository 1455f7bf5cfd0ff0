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
		// Trigger distance is twice the sum of the absolute y values of the 3x3 cube grid, plus
		// the right-centre offset. It has to run after editorLivelli.cubi is filled.
		posizioneCambioDescrizioneBlocco = (Mathf.Abs(editorLivelli.cubi[0][0].y) + Mathf.Abs(editorLivelli.cubi[1][0].y) + Mathf.Abs(editorLivelli.cubi[2][0].y) +
			Mathf.Abs(editorLivelli.cubi[0][1].y) + Mathf.Abs(editorLivelli.cubi[1][1].y) + Mathf.Abs(editorLivelli.cubi[2][1].y) +
			Mathf.Abs(editorLivelli.cubi[0][2].y) + Mathf.Abs(editorLivelli.cubi[1][2].y) + Mathf.Abs(editorLivelli.cubi[2][2].y)) * 2 +
			editorLivelli.centroDestraRelativoCentro;
	}

	void Update()
	{
		if (!GameManager.Instance.isGameInPausa && !isStappando)
		{
			AggiornaScritta();

			// When the player passes the trigger, the balloon moves onto a hand and the object is
			// destroyed after 2 seconds. isStappando stops this from running again.
			if (controllerLivello.posizioneGiocatore.z >= posizioneCambioDescrizioneBlocco)
			{
				// Offset of the sentence cubes, shifted by two centre offsets for each day since
				// opening. Its sign picks which hand gets the effect.
				float quantoCorreManoDestra = controllerLivello.controller.cubiDescrizioneFrase[0].transform.localPosition.x + ((((float)controllerLivello.managerLivelloCorsa.giorno - (float)GameManager.Instance.Data.GiornoDiApertura) * editorLivelli.centroDestraRelativoCentro * 2));
				if (quantoCorreManoDestra >= 0) particelle.transform.SetParent(controllerLivello.manoSinistra.transform);
				else particelle.transform.SetParent(controllerLivello.manoDestra.transform);
				mesh.transform.SetParent(particelle.transform);
				particelle.transform.localPosition = Vector3.zero;
				mesh.transform.localPosition = Vector3.zero;
				particelle.gameObject.SetActiveSafeSelf(true);
				mesh.gameObject.SetActiveSafeSelf(true);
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
		particelle.gameObject.SetActiveSafeSelf(true);
		isStappando = true;
		controllerLivello.controlliPartitaInCorso = false;
		controllerLivello.PlaySFX(suonoPalloncinoScoppiato);
		// Waits one frame so the particles and sound start before the cubes detach.
		yield return null;
		if (controllerLivello.editorLivelli.IsCanaleAttivoSx()) controllerLivello.controller.cubiDescrizioneFrase[0].Stacca();
		if (controllerLivello.editorLivelli.IsCanaleAttivoDx()) controllerLivello.controller.cubiDescrizioneFrase[1].Stacca();
		controllerLivello.reticolo.gameObject.SetActiveSafeSelf(false);
		yield return new WaitUntil(() => controllerLivello.isCubiFermi);
		yield return new WaitForSeconds(0.3f);
		Riposiziona();
		yield return new WaitForSeconds(0.35f);
		mesh.SetActiveSafeSelf(false);
		GameManager.Instance.suonoCoriandoli.Play();
		yield return new WaitForSeconds(1.5f);
		Destroy(gameObject);
	}

	private void Riposiziona()
	{
		// Both cubes are reparented under the right pivot, and the pivot is moved to the day
		// position so they follow it.
		controllerLivello.controller.cubiDescrizioneFrase[0].transform.parent = controllerLivello.pivotDestra.transform;
		controllerLivello.controller.cubiDescrizioneFrase[1].transform.parent = controllerLivello.pivotDestra.transform;
		Vector3 posizioneOrigine = controllerLivello.pivotDestra.transform.position;
		Quaternion rotazioneOrigine = controllerLivello.pivotDestra.transform.rotation;
		controllerLivello.pivotDestra.transform.transform.position = new Vector3(controllerLivello.pivotGenerale.transform.localPosition.x + (((float)controllerLivello.managerLivelloCorsa.giorno
			- (float)GameManager.Instance.Data.GiornoDiApertura) * editorLivelli.centroDestraRelativoCentro * 2), -1, controllerLivello.pivotDestra.transform.position.z);
		controllerLivello.pivotDestra.transform.transform.rotation = new Quaternion(0, 0, 0, 1);
		controllerLivello.controller.cubiDescrizioneFrase[0].transform.SetParent(controllerLivello.controller.cubiFrase[0][0][0].transform.parent);
		controllerLivello.controller.cubiDescrizioneFrase[1].transform.SetParent(controllerLivello.controller.cubiFrase[1][0][0].transform.parent);

		// The pivot's own pose is restored after the cubes have left it, so it ends up unchanged.
		controllerLivello.pivotDestra.transform.transform.position = posizioneOrigine; 
		controllerLivello.pivotDestra.transform.transform.rotation = rotazioneOrigine;
		controllerLivello.controlliPartitaInCorso = true;
	}

	private void AggiornaScritta()
	{
		// A value of 0 shows "Oggi" and 1 uses the singular form. Negative values fall into the
		// plural branch.
		int numeroGiorniDistanza = controllerLivello.managerLivelloCorsa.giorno - GameManager.Instance.Data.GiornoDiApertura;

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
