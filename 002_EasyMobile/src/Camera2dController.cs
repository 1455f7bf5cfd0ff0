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
}
