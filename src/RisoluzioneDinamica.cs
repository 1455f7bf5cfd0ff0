/*
 * Lowers or raises the URP render scale to keep the frame rate near a target. After a start delay,
 * Update counts frames, and each time the count reaches intervalloAggiornamento it steps
 * risoluzioneAttuale down if the last measured fps is below fpsDesiderati, or up while it is below
 * 1. The value stays within risoluzioneMinima and 1 and is written to the render pipeline asset,
 * either eased or directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class RisoluzioneDinamica : MonoBehaviour
{
    [Header("Parametri")]
    [Tooltip("Delay prima di iniziare a cambiare risoluzione con il variare del framerate")]
    public float delay;
    [Tooltip("Intervallo degli FPS della risoluzione, più aspetta per calcolare il valore, meno preciso è")]
    public float intervalloAggiornamento;
    [Tooltip("Fps ottimali, se quelli del tablet sono minori di questi cambia la qualità in modo da aumentare la prima se diminuisce questo")]
    public float fpsDesiderati;
    [Tooltip("Quanto aumenta/diminuisce la risoluzione quando rileva un cambiamento di fps")]
    public float stepAggiustamentoRisoluzione;
    [Range(0.2f, 1)]
    public float risoluzioneMinima;

    [Tooltip("Se vero allora usa lerp per un cambio di risoluzione fluido, sennò cambia istantaneamente")]
    public bool usaLerp;
    [Tooltip("Più basso è più reattivo il cambio di risoluzione, più alto più glitchato")]
    [EnableIf("usaLerp")]
    public float intervalloAggiornamentoLerp;
    [Tooltip("Quanto tempo impiega a dimostrato di scendere/salire di risoluzione")]
    [EnableIf("usaLerp")]
    public float tempoTransizioneLerp;

    [Header("Reference")]
    [SerializeField]
    private UniversalRenderPipelineAsset impostazioniRenderPipeline;

    [ReadOnly]
    public float risoluzioneAttuale;
    [ReadOnly]
    public bool inizializzato;
    [ReadOnly]
    public float fps;

    private float timerAggiornamento;
    private int framePassate;

    private float timerAggiornamentoLerp;

    // Start is called before the first frame update
    IEnumerator Start()
    {
        // Until this delay passes, inizializzato stays false, so Update leaves the render scale
        // untouched.
        yield return new WaitForSeconds(delay);

        risoluzioneAttuale = 1;

        timerAggiornamento = intervalloAggiornamento;
        // Easing runs for this many seconds; after that, usaLerp turns off for good and the scale
        // is set directly.
        timerAggiornamentoLerp = intervalloAggiornamentoLerp;

        inizializzato = true;
        print("Inizializzato");
    }

    void Update()
    {
        if(inizializzato)
        {
            // Aggiorna la risoluzione
            if(framePassate >= intervalloAggiornamento)
			{
                if (fps < fpsDesiderati)
                    risoluzioneAttuale -= stepAggiustamentoRisoluzione;
                else
                  if(risoluzioneAttuale < 1)
                    risoluzioneAttuale += stepAggiustamentoRisoluzione;

                // With step 0.1 and minimum 0.2, a slow check at 0.25 gives 0.15, which is clamped
                // to 0.2; a fast check at 0.95 gives 1.05, which is clamped to 1.
                risoluzioneAttuale = Mathf.Clamp(risoluzioneAttuale, risoluzioneMinima, 1);

                framePassate = 0;
            }

            // Se dobbiamo usare Lerp allora facciamolo
            if(usaLerp)
            {
                // Each frame the scale moves the fraction tempoTransizioneLerp of the remaining
                // gap: with 0.5, going from 1 toward 0.8 gives 0.9, then 0.85.
                impostazioniRenderPipeline.renderScale = Mathf.Lerp(impostazioniRenderPipeline.renderScale, risoluzioneAttuale, tempoTransizioneLerp);

                // Dobbiamo decidere quando smettere di usare Lerp, se lo facciamo all'infinito si fa un gion gian inutile
                if(timerAggiornamentoLerp <= 0)
                {
                    // Smettiamo di usare lerp e non ci spendiamo tempo
                    usaLerp = false;
                    print("Spento");
                }

                timerAggiornamentoLerp -= Time.deltaTime;
            }
            // Se non dobbiamo cambiare la risoluzione lentamente allora faccio un cambiamento repentino
            else
			{
                impostazioniRenderPipeline.renderScale = risoluzioneAttuale;
            }

            framePassate++;
            // Instant rate of this single frame: a deltaTime of 0.02 s gives 50.
            fps = Mathf.RoundToInt(1.0f / Time.deltaTime);
        }
    }
}
