/*
 * Deactivates its GameObject at Start unless the app runs on the chosen platform.
 */
using MK.Toon.Tag;
using UnityEngine;

public class AttivaSePlatform : MonoBehaviour {

    public RuntimePlatform attivaSe;

	// Use this for initialization
	void Start () {
        if (!(Application.platform == attivaSe))
        {
            gameObject.SetActive(false);
        }
    }
}
