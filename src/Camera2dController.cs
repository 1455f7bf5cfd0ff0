using UnityEngine;

public class Camera2dController : MonoBehaviour
{
    /// <summary>
    /// The tilt reaches inclinazioneMassima at this coordinate; velocitaLerp sets how fast it
    /// follows.
    /// </summary>
    public float inclinazioneMassima;
    public float coordinataInclinazioneMassima;
    public float velocitaLerp;

    public Transform transformCamera;
    public Giocatore giocatore;

    private void LateUpdate()
    {
        // L'inclinazione va da zero alla massima man mano che il giocatore sale verso la coordinata.
        float inclinazione = Mathf.Lerp(0f, inclinazioneMassima, giocatore.posizioneAttuale.y / coordinataInclinazioneMassima);

        Quaternion rotazione = Quaternion.Euler(inclinazione, 0f, 0f);
        transformCamera.localRotation = Quaternion.Slerp(transformCamera.localRotation, rotazione, velocitaLerp * Time.deltaTime);
    }
}
