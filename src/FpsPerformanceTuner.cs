/*
 * Watches the frame rate on a timer and fires UnityEvents when it crosses the configured
 * thresholds. OnValidate keeps listaEventi sorted by threshold and flags repeated thresholds,
 * which the check loop then ignores. Attiva starts the Controllo coroutine, which finds the
 * current band and, when the band changes, fires the below or above event of each threshold
 * crossed since the previous check. Disattiva ends the loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering.Universal;

public partial class FpsPerformanceTuner : MonoBehaviour
{
    [Tooltip("Se attiva il FPS Tuner è attivabile tramite codice in qualsiasi momento")]
    public bool onStart;
    [EnableIf(nameof(onStart), true)]
    [Tooltip("Quanto attendere prima di attivare il FPS Tuner")]
    public float delayOnStart;
    [Tooltip("Quanto spesso fare il controllo FPS. Controlli più frequenti reagiscono più velocemente ma utilizzano più performance")]
    public float frequenzaInvocazioneEventi;
    [ReadOnly]
    public int fasciaAttuale;
    [Reordable]
    [Colorato(RosaPastello)]
    [Space]
    public EventoFPS[] listaEventi;

    [System.Serializable]
    public class EventoFPS
    {
        [Header("Imposta gli FPS da raggiungere per attivare l'evento")]
        public int sogliaFPS;
        [EnableIf(nameof(erroreDuplicato), true)]
        [HeaderStackable("")]
        [SerializeField]
        private bool inspector_header_46;
        [Header("Evento attivato quando l'fps scende sotto la soglia")]
        public UnityEvent eventoSottoFPS;
        [Header("Evento attivato quando l'fps sale sopra la soglia")]
        public UnityEvent eventoSopraFPS;
        /// <summary>
        /// OnValidate sets this flag on the later of two equal thresholds, and Controllo skips any
        /// event that has it.
        /// </summary>
        [HideInInspector]
        public bool erroreDuplicato;

        public void ChiamaEventoSotto()
        {
            eventoSottoFPS.Invoke();
        }

        public void ChiamaEventoSopra()
        {
            eventoSopraFPS.Invoke();
        }
    }

    private bool IsPlaying()
    {
        return Application.isPlaying;
    }

    [ButtonInspector(nameof(AggiungiEvento), "Aggiungi evento a lista", EnableIfAttribute.TipoControlloEnableIf.Not_Playing)]
    [SerializeField]
    private bool inspector_bottone_45;

    #region AggiungiEvento
    [ButtonInspector(nameof(AggiungiEvento25), "Aggiungi evento a 25 FPS", EnableIfAttribute.TipoControlloEnableIf.Not_Playing)]
    [SerializeField]
    private bool inspector_bottone_451;
    #endregion

    [HideInInspector]
    public bool isAttivo;

    [EnableIf(nameof(IsPlaying), true)]
    [ButtonInspector(nameof(Attiva), "Attiva", EnableIfAttribute.TipoControlloEnableIf.Playing)]
    [SerializeField]
    private bool inspector_bottone_18;

    [EnableIf(nameof(IsPlaying), true)]
    [ButtonInspector(nameof(Disattiva), "Disattiva", EnableIfAttribute.TipoControlloEnableIf.Playing)]
    [SerializeField]
    private bool inspector_bottone_118;

    private Coroutine coroutineControllo;

    private int fasciaPrecedente;

    private void AggiungiEvento()
    {
        EventoFPS nuovoEvento = new EventoFPS();
        nuovoEvento.sogliaFPS = 60;

        List<EventoFPS> nuovaLista = new List<EventoFPS>(listaEventi);

        nuovaLista.Add(nuovoEvento);

        listaEventi = nuovaLista.ToArray();
    }

    private void AggiungiEvento25()
    {
        AggiungiEvento();
        // AggiungiEvento always appends, so the last element is the one just created.
        listaEventi[listaEventi.Length - 1].sogliaFPS = 25;
    }

    IEnumerator Start()
    {
        if (onStart)
        {
            // A realtime wait, so Time.timeScale does not affect the delay.
            yield return new WaitForSecondsRealtime(delayOnStart);
            Attiva();
        }
    }
    
    IEnumerator Controllo()
    {
        while (isAttivo)
        {
            int fps = (int)(1 / Time.deltaTime);

            // La fascia è la soglia più alta raggiunta; gli eventi partono solo per le soglie attraversate dall'ultimo controllo.
            fasciaAttuale = 0;
            // Getting the highest threshold relies on OnValidate's ascending sort, because the
            // last match wins. With thresholds 25 and 60 at 40 fps the band is 25, and below every
            // threshold it stays 0.
            foreach (EventoFPS evento in listaEventi)
            {
                if (fps >= evento.sogliaFPS && !evento.erroreDuplicato)
                    fasciaAttuale = evento.sogliaFPS;
            }

            if (fasciaAttuale != fasciaPrecedente)
            {
                foreach (EventoFPS evento in listaEventi)
                {
                    // Thresholds 25 and 60 as an example: a drop from band 60 to 40 fps fires only
                    // 60's below event, and a rise from band 25 to 70 fps fires only 60's above
                    // event, since 25 was met in both bands. After Attiva the previous band is -1,
                    // so every non-duplicate threshold fires once, either below or above.
                    if (fps < evento.sogliaFPS && !evento.erroreDuplicato && (fasciaPrecedente < 0 || evento.sogliaFPS <= fasciaPrecedente))
                    {
                        evento.ChiamaEventoSotto();
                    }
                    else if (fps >= evento.sogliaFPS && !evento.erroreDuplicato && evento.sogliaFPS > fasciaPrecedente)
                    {
                        evento.ChiamaEventoSopra();
                    }
                }
                fasciaPrecedente = fasciaAttuale;
            }

            yield return new WaitForSecondsRealtime(frequenzaInvocazioneEventi);
        }
    }

    public void OnValidate()
    {
        OrdinaEventi();

        for (int i = 0; i < listaEventi.Length; i++)
        {
            if (i < listaEventi.Length - 1)
            {
                // Comparing only neighbours finds every repeat because OrdinaEventi has just
                // sorted the list, and the first event of each run stays unflagged.
                if (listaEventi[i].sogliaFPS == listaEventi[i +1].sogliaFPS)
                {
                    listaEventi[i + 1].erroreDuplicato = true;
                }
                else
                {
                    listaEventi[i + 1].erroreDuplicato = false;
                }
            }
        }
    }

    private void OrdinaEventi()
    {
        List<int> soglie = new List<int>();

        for (int i = 0; i < listaEventi.Length; i++)
        {
            soglie.Add(listaEventi[i].sogliaFPS);
        }

        soglie.Sort();

        EventoFPS[] listaTemp = new EventoFPS[listaEventi.Length];

        for (int i = 0; i < listaEventi.Length; i++)
        {
            foreach (EventoFPS evento in listaEventi)
            {
                // The IndexOf check stops an event that is already placed from being picked again,
                // so events that share a threshold each get their own slot, in their original
                // relative order.
                if (evento.sogliaFPS == soglie[i] && System.Array.IndexOf(listaTemp, evento) < 0)
                {
                    listaTemp[i] = evento;
                    break;
                }
            }
        }

        listaEventi = listaTemp;
    }

    public void Attiva()
    {
        if (isAttivo)
            return;

        // Any leftover coroutine is stopped before a new one starts, so only one check loop runs
        // at a time.
        Disattiva();
        isAttivo = true;
        // -1 marks that there is no previous band, and Controllo uses it to fire an event for
        // every threshold on the first check.
        fasciaPrecedente = -1;
        coroutineControllo = StartCoroutine(Controllo());
    }

    public void Disattiva()
    {
        isAttivo = false;
        if (coroutineControllo != null)
            StopCoroutine(coroutineControllo);
    }
}
