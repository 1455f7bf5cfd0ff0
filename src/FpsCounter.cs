/*
 * Samples the frame rate at the interval set by sogliaTimer and publishes it together with the
 * current frame time in milliseconds. The values go out every frame through eventoAggiornaScritta
 * and are also drawn as IMGUI labels.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public partial class FpsCounter : MonoBehaviour
{
    [Tooltip("Ogni quanto aggiornare l'fps counter")]
    [Range(0.01f,1)]
    public float sogliaTimer;
    [Tooltip("Normalizza l'FPS, in caso di overclock o underclock mostra i dati originali")]
    public bool normalizzaFPS;
    [Tooltip("Mostra il counter a schermo")]
    public bool mostraFPS;
    [Tooltip("Mostra i millisecondi a schermo")]
    public bool mostraMillisecondi;
    [EnableIf(nameof(IsTMP))]
    [RangeStackable("", 0.01f, 1)]
    public float percentualeGrandezzaFont;
    [Tooltip("La UI viene aggiornata a questa invocazione di evento")]
    public UnityEventStringa eventoAggiornaScritta;
    [ReadOnly]
    public int fps;
    public int fpsNormalizzati;
    private float timer;

    private string stringaFps;
    private string stringaMillisecondi;

    private bool IsTMP()
    {
        return GetComponent<TMP_Text>() != null;
    }

    private void Update()
    {
        timer += Time.deltaTime;

        if (timer >= sogliaTimer)
        {
            // Only the current frame's deltaTime is used, not an average over the interval: 0.016
            // s gives 62.5, which is truncated to 62.
            fps = (int)(1.0f / Time.deltaTime);

            // With a timeScale of 0.5, 60 fps becomes 30. fpsNormalizzati is not updated while
            // normalizzaFPS is off.
            if (normalizzaFPS)
                fpsNormalizzati = (int)(fps * Time.timeScale);

            // Resetting to zero drops whatever time went past the threshold, so each interval runs
            // slightly long.
            timer = 0;
        }

        Aggiorna();
    }

    private void Aggiorna()
    {
        if (mostraFPS)
        {
            if (normalizzaFPS)
                stringaFps = fpsNormalizzati + "fps";
            else
                stringaFps = fps + "fps";

            eventoAggiornaScritta.stringa1 = stringaFps;
        }

        if (mostraMillisecondi)
        {
            // Unlike the fps value, the milliseconds come from every frame and are truncated to
            // whole numbers.
            stringaMillisecondi = ((int)(Time.deltaTime * 1000)).ToString();
            eventoAggiornaScritta.stringa2 = stringaMillisecondi;
        }

        eventoAggiornaScritta.DaiIlTuaString();
    }

    private void OnGUI()
    {
        if (mostraFPS)
            GUILayout.Label(stringaFps);

        if (mostraMillisecondi)
            GUILayout.Label(stringaMillisecondi);
    }
}
