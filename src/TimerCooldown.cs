using System.Collections;
using Il2CppDummyDll;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the three-two-one countdown before a level starts.
/// </summary>
public partial class TimerCooldown : MonoBehaviour
{
	[FieldOffset(Offset = "0xC")]
	[Attribute(Name = "HeaderAttribute", RVA = "0x27630C", Offset = "0x27630C")]
	public float tempoTraSecondi;

	[FieldOffset(Offset = "0x10")]
	[Attribute(Name = "HeaderAttribute", RVA = "0x276340", Offset = "0x276340")]
	public AudioClip suonoContoRovescia;

	[FieldOffset(Offset = "0x14")]
	public AudioClip suonoStart;

	[FieldOffset(Offset = "0x18")]
	public ControllerLivello controllerLivello;

	[FieldOffset(Offset = "0x1C")]
	public Transizione overlay;

	/// <summary>
	/// One transition for each number, shown in order: three, then two, then one.
	/// </summary>
	[FieldOffset(Offset = "0x20")]
	public Transizione scrittaTre;

	[FieldOffset(Offset = "0x24")]
	public Transizione scrittaDue;

	[FieldOffset(Offset = "0x28")]
	public Transizione scrittaUno;

	/// <summary>
	/// Entry point that starts the countdown coroutine.
	/// </summary>
	[Address(RVA = "0x4A2334", Offset = "0x4A2334", VA = "0x4A2334")]
	public void IniziaCooldown()
	{
		StartCoroutine(CoroutineCooldown());
	}

	[Address(RVA = "0x4A2384", Offset = "0x4A2384", VA = "0x4A2384")]
	[Attribute(Name = "IteratorStateMachineAttribute", RVA = "0x281700", Offset = "0x281700")]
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
