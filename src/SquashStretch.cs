using System;
using System.Collections;
using UnityEngine;

public partial class SquashStretch : MonoBehaviour
{
    [Header("Identifica l'intensita dell'animazione")]
    [Tooltip("Percentuale dello stretch e simmetrica ha scala massima e minima corrispondendo a + - Stretch"), Range(0, 10), SerializeField]
    public float stretch;
    [Tooltip("Gestisce quanto e intensa l'anomazione")]
    [SerializeField, Range(0, 10)]
    public float modificatore;
    [Tooltip("Asse ha priorita' su overrideScaleBasedOn"), SerializeField]
    public Asse asse;
    public bool mantieniPivotAllaBase;
    [Header("Stretch basato su velocita"), Tooltip("Solo se e' un asse di tipo y")]
    public bool isVelocityBased;
    [Tooltip("1,5f e' nella media, varie con il denominatore")]
    public float velocitaLerpVelocityBased;

    //---------------------------------------------
    [Tooltip("Asse di stretch, di solito e in 2D l'asse x e piu' giu' l'asse y ")]
    public float direzioneAsse;

    //---------------------------

    [Space, Header("Controlli animazione"), Tooltip("Se e' attiva gira su update, bisognga inserire prima la velocita' altrimeinti non parte")]
    public bool isPlaying;
    [Tooltip("E' la velocita' dell'animazione")]
    public float velocita;
    [Tooltip("Se false fa delle pause durante il tempo dell animazione")]
    public bool timeIndipendent;
    [Tooltip("Controlla l'animazione della scala, scala o schiaccia")]
    public AnimationCurve curva;
    [Tooltip("Pausa tra un'animazione e un'altra")]
    public float pausaTraAnimazioni;
    [Tooltip("Di quanto si sfasa l'animazione, 0 e' nessun ritardo, 1 un ciclo completo"), Range(0, 1)]
    public float offsetAnimazione;
    [ReadOnly, RangeStackable(0, 100, 0, 0)]
    public float percentualeProgresso;
    //---------PlayOneShot


    #region Sovrascrittura Eventi
    [Space, ButtonInspector("BottonePlayOneShot"), SerializeField]
    bool inspector_bottone_PlayOneShot;
    [Space, Header("Eventi"), Reordable]
    public EventoAnimazione[] eventiAnimazione;
    #endregion

    #region Test Play
    //------------------------------------------------------------
    [SerializeField, ButtonInspector("BottonePlayOneShot")]
    bool inspector_bottone_54;
    #endregion
    //---------------------------------------------



    private Transform trans;
    private Vector3 scalaIniziale;
    private Vector3 posizioneLocaleIniziale;
    private float scalaMassima;
    private float scalaMinima;
    private float volume;
    private Vector3 scalaSquash;
    private Vector3 scalaStretch;
    private float deltaTime;
    private float timerPausaTraAnimazioni;
    private float oldPercentualeProgresso;
    private bool animazioneOneShotConclusa;
    private float valoreParametro;
    private Vector3 velocitaFrameAttuale;
    private Vector3 velocitaFramePrecedente;
    private Vector3 posizioneOldFrame;
    private float deltaSpeed;
    private float wantedStretch;

    void Start()
    {
        trans = transform;
        scalaIniziale = trans.localScale;
        posizioneLocaleIniziale = trans.localPosition;
        // With a starting scale of 1 and stretch 0.2 the maximum is 1.2 and the minimum 0.8, so
        // the curve goes between + and - stretch.
        scalaMassima = Mathf.Min(scalaIniziale.x, scalaIniziale.y) * (1 + stretch);
        scalaMinima = Mathf.Max(scalaIniziale.x, scalaIniziale.y) * (1 - stretch);
        volume = scalaIniziale.x * scalaIniziale.y;
    }

    /// <summary>
    /// Questo metodo va aggiunto prima che si svolga l'animazione.
    /// </summary>
    private void AggiungiEvento()
    {
        // Overwrites any events set in the inspector with four fixed ones 0.3 seconds apart.
        eventiAnimazione = new EventoAnimazione[4];
        eventiAnimazione[0] = new EventoAnimazione { tempoRitardo = 0.3f, animation = true, type_Send = EventoAnimazione.EventType.Message_SendMessageUpwards, type_Receive = EventoAnimazione.ReceiverEventType.Nothing, eventName = "tigermImmagine", paramName = 0 };
        eventiAnimazione[1] = new EventoAnimazione { tempoRitardo = 0.6f, animation = true, type_Send = EventoAnimazione.EventType.Message_SendMessageUpwards, type_Receive = EventoAnimazione.ReceiverEventType.Nothing, eventName = "tigermImmagine", paramName = 1 };
        eventiAnimazione[2] = new EventoAnimazione { tempoRitardo = 0.9f, animation = true, type_Send = EventoAnimazione.EventType.Message_SendMessageUpwards, type_Receive = EventoAnimazione.ReceiverEventType.Nothing, eventName = "tigermImmagine", paramName = 2 };
        eventiAnimazione[3] = new EventoAnimazione { tempoRitardo = 1.2f, animation = true, type_Send = EventoAnimazione.EventType.Message_SendMessageUpwards, type_Receive = EventoAnimazione.ReceiverEventType.Nothing, eventName = "tigermImmagine", paramName = 3 };
    }

    void Update()
    {
        if (isPlaying)
            deltaTime = Time.deltaTime;
        else
            deltaTime = 0;

        // The pause timer stops counting once it exceeds the pause, so progress only moves after
        // pausaTraAnimazioni of playing time.
        if (timerPausaTraAnimazioni <= pausaTraAnimazioni)
            timerPausaTraAnimazioni += deltaTime;

        if (timerPausaTraAnimazioni > pausaTraAnimazioni)
        {
            // Adding 1 before the modulo keeps the value between 0 and 1 even if velocita is
            // negative.
            percentualeProgresso = (percentualeProgresso + deltaTime * velocita + 1) % 1;
        }

        Aggiorna();
    }

    private void Aggiorna()
    {
        float valoreCurva = curva.Evaluate((percentualeProgresso + offsetAnimazione) % 1);
        float grezzo;
        float curva01;
        bool pivotAllaBase = false;

        if (isVelocityBased)
        {
            // Here the curve value is read at the progress, which stays a position in time.
            valoreCurva = curva.Evaluate((percentualeProgresso + offsetAnimazione) % 1);

            #region progresso In grezzo - EseguiEventi
            //Fatto per ANIMAZIONI AVANTI E DIETRO, in modo da eseguire gli eventi al momento giusto
            //Bisogna fare prima il controllo in modo che nell esecuzione completa riusciamo a saltareil 99% dell'esecuzione 

            if (curva.Evaluate((oldPercentualeProgresso + offsetAnimazione) % 1) > curva.Evaluate((percentualeProgresso + offsetAnimazione) % 1))
            { grezzo = -1; }
            else
            { grezzo = 1; }
            #endregion

            // The cycle ends when the progress wraps round.
            if (Mathf.Abs(percentualeProgresso - oldPercentualeProgresso) > 0.5f)
            {
                EseguiEventi(0);
                animazioneOneShotConclusa = true;
            }

            EseguiEventi(percentualeProgresso, grezzo);

            oldPercentualeProgresso = percentualeProgresso;

            //Reimpostiamo eventuali errori se la velocita' va a zero prima del termine, anzi 10-15 frame prima 
            if (deltaTime == 0 || curva.Evaluate((percentualeProgresso + offsetAnimazione) % 1) == 0)
            {
                velocitaFrameAttuale = Vector3.zero;
                velocitaFramePrecedente = Vector3.zero;
                deltaSpeed = 0;
                wantedStretch = 0;
            }
            else
            {
                if (deltaTime != 0)
                {
                    //Quindi pian piano arriviamo a deltatime / deltatime
                    velocitaFrameAttuale = (trans.position - posizioneOldFrame) / Time.deltaTime;
                }

                if (curva.Evaluate((percentualeProgresso + offsetAnimazione) % 1) != 0)
                {
                    deltaSpeed = (velocitaFrameAttuale.y - velocitaFramePrecedente.y) / deltaTime;
                }
            }
        }
        else
        {
            #region progresso In grezzo - EseguiEventi
            //Fatto per ANIMAZIONI AVANTI E DIETRO, in modo da eseguire gli eventi al momento giusto
            //Bisogna fare prima il controllo in modo che nell esecuzione completa riusciamo a saltare il 99% dell'esecuzione 
            if (curva.Evaluate((oldPercentualeProgresso + offsetAnimazione) % 1) > curva.Evaluate((percentualeProgresso + offsetAnimazione) % 1))
            { grezzo = -1; }
            else
            { grezzo = 1; }
            #endregion

            // The cycle ends when the progress wraps round.
            if (Mathf.Abs(percentualeProgresso - oldPercentualeProgresso) > 0.5f)
            {
                EseguiEventi(0);
                animazioneOneShotConclusa = true;
            }
            //Se percentualeProgresso fosse sotti 0.03 a quel punto controlla grezzo negativo
            EseguiEventi(percentualeProgresso, grezzo);

            oldPercentualeProgresso = percentualeProgresso;

            if (Application.isPlaying)
                curva01 = curva.Evaluate((percentualeProgresso + offsetAnimazione) % 1);
            else
            {
                curva01 = curva.Evaluate((percentualeProgresso + offsetAnimazione) % 1);
            }

            wantedStretch = valoreCurva * direzioneAsse;


            float scalaCorrente = Mathf.Lerp(scalaMinima, scalaMassima, curva01);

            // This gives the same result as the Lerp above when curva01 is between 0 and 1, but
            // without clamping for curves that go outside that range.
            scalaCorrente = curva01 * (scalaMassima - scalaMinima) + scalaMinima;

            //Serve per mantenere segno, se ho deciso di estendere anche in basso siccome farlo dal centro mi sposterebbe in alto di 50 % 
            //con lo shader gia' precalcolato devo agire nel seguente modo

            //Sostituisco la precedente con questa in modo da avere velocita del volume minore, cosi allungando lo tengo giu corto altrimenti volerebbe
            float nuovaSclaraX = scalaIniziale.x + (scalaCorrente - scalaIniziale.x) * (1 - direzioneAsse);
            float nuovaScalaY = scalaIniziale.y + (scalaCorrente - scalaIniziale.y) * (direzioneAsse);

            trans.localScale = new Vector3(nuovaSclaraX, nuovaScalaY, 1);

            // Half the size change, so moving by it keeps the lower edge still while the object
            // grows upward.
            float decalage = (scalaCorrente - scalaIniziale.y) / 2;
            //Questo va fatto per allungare da sotto o da sopra 
            if (mantieniPivotAllaBase)
            {
                pivotAllaBase = true;
                trans.localPosition = new Vector3(posizioneLocaleIniziale.x, posizioneLocaleIniziale.y + decalage);
            }
        }


        //Serve per mantenere la base bisogna mantenere la scala precedente utile anche per il loop
        if (!pivotAllaBase)
            posizioneOldFrame = trans.position;
    }

    private void BottonePlayOneShot()
    {
        PlayOneShot();
    }

    public void PlayOneShot()
    {
        StartCoroutine(PlayOneShotCoroutine());
    }

    /// <summary>
    /// Runs the cycle once: progress is reset, Start captures the current scale again as the base,
    /// then it waits until the one-shot end is reached.
    /// </summary>
    private IEnumerator PlayOneShotCoroutine()
    {
        if (eventiAnimazione == null || eventiAnimazione.Length == 0)
            AggiungiEvento();

        percentualeProgresso = 0;
        oldPercentualeProgresso = 0;
        timerPausaTraAnimazioni = 0;
        animazioneOneShotConclusa = false;

        // Calling Start again makes any scale left by an interrupted run become the new base.
        Start();
        isPlaying = true;

        while (animazioneOneShotConclusa == false)
            yield return new WaitForEndOfFrame();

        //Bisogna reimpostare per riutilizzare la coroutine
        percentualeProgresso = 0;
        oldPercentualeProgresso = 0;
        timerPausaTraAnimazioni = 0;
        isPlaying = false;
    }

    public void SetIsPlaying(bool val)
    {
        isPlaying = val;
    }

    private void Reset()
    {
        wantedStretch = 0.2f;
        stretch = 0.2f;
        modificatore = 2;

        curva = AnimationCurve.EaseInOut(0, 1, 1, 0);
        velocita = 1;
        pausaTraAnimazioni = 2.5f;
        offsetAnimazione = 0;

    }

    private void OnValidate()
    {
    }

    public void ToggleOnOff()
    {
        isPlaying = !isPlaying;
    }

    /// <summary>
    /// Moves the scale a step (velocita, 0 to 1) towards scala times the starting scale.
    /// </summary>
    public void GoTowards(float scala, float velocita)
    {
        if (trans == null) Start();
        trans.localScale = Vector3.Lerp(trans.localScale, scalaIniziale * scala, velocita);
    }

    /// <summary>
    /// At the ends of the cycle every event may fire again.
    /// </summary>
    private void EseguiEventi(float progresso)
    {
        if (eventiAnimazione == null) return;
        foreach (EventoAnimazione evento in eventiAnimazione)
            evento.haGiaEseguito = false;
    }

    /// <summary>
    /// Fires the events whose point (tempoRitardo, a fraction of the cycle) the progress has passed
    /// in its direction, grezzo +1 forwards and -1 backwards.
    /// </summary>
    private void EseguiEventi(float progresso, float grezzo)
    {
        if (eventiAnimazione == null) return;
        foreach (EventoAnimazione evento in eventiAnimazione)
        {
            if (evento.haGiaEseguito || (grezzo > 0 ? progresso < evento.tempoRitardo : progresso > evento.tempoRitardo))
                continue;
            evento.haGiaEseguito = true;
            evento.evento?.Invoke();
        }
    }
}
