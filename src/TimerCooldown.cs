using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the three-two-one countdown before a level starts.
/// </summary>
public partial class TimerCooldown : MonoBehaviour
{
	public float tempoTraSecondi;

	public AudioClip suonoContoRovescia;

	public AudioClip suonoStart;

	public ControllerLivello controllerLivello;

	public Transizione overlay;

	/// <summary>
	/// One transition for each number, shown in order: three, then two, then one.
	/// </summary>
	public Transizione scrittaTre;

	public Transizione scrittaDue;

	public Transizione scrittaUno;

	/// <summary>
	/// Entry point that starts the countdown coroutine.
	/// </summary>
	public void IniziaCooldown()
	{
		StartCoroutine(CoroutineCooldown());
	}

	private IEnumerator CoroutineCooldown()
	{
		// Scompari switched them off at the last countdown: each is switched on, then enters.
		overlay.gameObject.SetActive(true);
		overlay.Appari();

		// Tre, due, uno: ogni scritta resta tempoTraSecondi con il suo suono.
		foreach (Transizione scritta in new[] { scrittaTre, scrittaDue, scrittaUno })
		{
			scritta.gameObject.SetActive(true);
			scritta.Appari();
			AudioManager.Instance.Play(suonoContoRovescia);

			yield return new WaitForSeconds(tempoTraSecondi);

			scritta.Scompari();
		}

		AudioManager.Instance.Play(suonoStart);

		overlay.Scompari();

		controllerLivello.IniziaPartita();
	}
}
