/*
 * Invokes one UnityEvent each time a chosen key is pressed and again when it is released.
 */
using UnityEngine;
using UnityEngine.Events;

public class InputFromKeyboard : MonoBehaviour
{
	private void Update()
	{
		if (Input.GetKeyDown(this.tasto))
		{
			this.callback.Invoke();
			// Returning skips the release check, so a press and release in the same frame invoke
			// only once.
			return;
		}
		if (Input.GetKeyUp(this.tasto))
		{
			this.callback.Invoke();
		}
	}

	public KeyCode tasto;

	public UnityEvent callback;
}
