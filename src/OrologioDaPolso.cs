using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Holds the watch, fuse audio, explosives and seconds text; ticchettiEffettuati counts ticks
/// already performed.
/// </summary>
public class OrologioDaPolso : MonoBehaviour
{
	/// <summary>
	/// Impostazioni del conto alla rovescia dell'orologio.
	/// </summary>
	public class Impostazioni
	{
		//Secondi del conto alla rovescia
		public int secondi = 3;

		//Secondi tra un ticchettio e l'altro
		public float durataTicchettio = 1f;
	}

	public GameObject orologio;
	public AudioSource miccia;
	public GameObject esplosiviOrologio;
	public LanciaRazzi lanciaRazzi;
	public SquashStretch dinamiteDestra;
	public SquashStretch dinamiteSinistra;
	public TMP_Text scrittaSecondi;
	private int ticchettiEffettuati;

	/// <summary>
	/// Accende l'orologio del tipo dato e fa partire il conto alla rovescia, solo se l'orologio non è già in uso.
	/// </summary>
	public void AttivaOrologioSeNonInUso(TipoMano tipoMano, TipoOrologio tipoOrologio, Impostazioni impostazioni, string scrittaIniziale = null)
	{
		//Se l'orologio è già in uso non faccio niente
		if (orologio.activeSelf)
			return;

		orologio.SetActive(true);
		ticchettiEffettuati = 0;

		//Gli esplosivi si vedono solo per l'orologio esplosivo, la dinamite sul lato della mano
		esplosiviOrologio.SetActive(tipoOrologio == TipoOrologio.Esplosivo);
		if (tipoOrologio == TipoOrologio.Esplosivo)
		{
			miccia.Play();
			(tipoMano == TipoMano.Destra ? dinamiteDestra : dinamiteSinistra).PlayOneShot();
		}

		//Il lanciarazzi si vede solo per il suo orologio
		lanciaRazzi.gameObject.SetActive(tipoOrologio == TipoOrologio.Lanciarazzi);

		scrittaSecondi.text = scrittaIniziale ?? impostazioni.secondi.ToString();

		StartCoroutine(ContoAllaRovesciaCoroutine(tipoMano, tipoOrologio, impostazioni));
	}

	private IEnumerator ContoAllaRovesciaCoroutine(TipoMano tipoMano, TipoOrologio tipoOrologio, Impostazioni impostazioni)
	{
		while (ticchettiEffettuati < impostazioni.secondi)
		{
			yield return new WaitForSeconds(impostazioni.durataTicchettio);

			ticchettiEffettuati++;
			scrittaSecondi.text = (impostazioni.secondi - ticchettiEffettuati).ToString();

			//A ogni ticchettio la dinamite sobbalza
			if (tipoOrologio == TipoOrologio.Esplosivo)
				(tipoMano == TipoMano.Destra ? dinamiteDestra : dinamiteSinistra).PlayOneShot();
		}

		//Finito il conto, spengo la miccia: l'esplosivo esplode, il lanciarazzi si stappa e può lanciare; poi spengo l'orologio
		miccia.Stop();
		if (tipoOrologio == TipoOrologio.Esplosivo)
		{
			esplosiviOrologio.SetActive(false);
			lanciaRazzi.particellaEsplosione.Play();
			AudioManager.Instance.Play(lanciaRazzi.suonoEsplosione);
		}
		else if (tipoOrologio == TipoOrologio.Lanciarazzi)
			lanciaRazzi.Stappa();
		orologio.SetActive(false);
	}
}
