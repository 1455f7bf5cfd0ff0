/*
 * Each frame the Escape key goes down, optionally plays the Controller's back sound when both
 * singletons exist, then invokes callback.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TastoBack : MonoBehaviour
{
	public bool suono;

	public UnityEvent callback;

	private void Update()
	{
		if (!Input.GetKeyDown(KeyCode.Escape)) return;
		if (this.suono && Controller.Instance != null && AudioManager.Instance != null)
			AudioManager.Instance.Play(Controller.Instance.suonoIndietro);
		this.callback.Invoke();
	}
}
