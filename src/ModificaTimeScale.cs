/*
 * Sets Unity's global Time.timeScale to scalaTempo when called and whenever the Inspector value
 * changes.
 */
using TMPro;
using UnityEngine;

public class ModificaTimeScale : MonoBehaviour
{
    [Range(0.1f, 10)]
    public float scalaTempo;

	public void ImpostaScalaTempo(float scala) {
		scalaTempo = scala;
		ApplicaScalaTempo();
	}

    public void ApplicaScalaTempo() {
		Time.timeScale = scalaTempo;
	}



	private void OnValidate() {
		ApplicaScalaTempo();
	}
}
