using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A single burst whose strength follows curva over tempo seconds of scaled time; the owner must
/// call Update each frame and drop it once IsTerminato is true.
/// </summary>
[System.Serializable]
public class OneShotShake
{
    public float intensita;
    public float tempo;
    public AnimationCurve curva;

    float intensitaCorrente;
    float timerLifeTime;
    bool terminato;

    public void Update()
    {
        timerLifeTime += Time.deltaTime;
        // Set before the intensity is computed, so the frame that crosses tempo still yields a
        // value.
        terminato = timerLifeTime >= tempo;

        // Progress is lifetime over tempo, so a tempo of zero divides by zero; past the end the
        // curve is sampled beyond 1 and keeps its last key.
        intensitaCorrente = curva.Evaluate(timerLifeTime / tempo) * intensita;
    }

    public float GetIntensitaCorrente()
    {
        return intensitaCorrente;
    }

    public float GetLifeTime()
    {
        return timerLifeTime;
    }

    public bool IsTerminato()
    {
        return terminato;
    }
}

/// <summary>
/// Moves this object around its starting local position toward a new random target every
/// tempoMovimento seconds, and can push its intensity into registered VolumeShaker objects.
/// </summary>
public class Shaker : MonoBehaviour
{
    //------------------------------------------------------------
    [SerializeField]
    bool attivo;
    [ReadOnly, RangeStackable(0, 100, 0, 0)]
    public float intensita;
    [Header("Movimento random")]
    public Vector3 modificatoreIntensita;
    [Tooltip("Tempo di durata dell'effetto, dopo viene cambiato il bersaglio")]
    public float tempoMovimento;
    [Tooltip("Anima la somma della posizione random")]
    public AnimationCurve curvaMovimento;
    //-----------------------
    [SerializeField, LineHorizontalStackable]
    bool inspector_lineaOrizzontale_18;
    [Header("Stesso movimento per tutti i componenti")]
    [Tooltip("Per evitare modificatoreIntensita e avere tutti gli e movimenti uguali")]
    public bool usaCostante;
    [EnableIf(comparisonType = ComparisonType.Boolean, target = nameof(usaCostante), booleanComparisonType = BooleanComparisonType.TrueIfFieldEqualsTargetValue)]
    [RangeStackable(0, 100, 0, 0)]
    public float intensitaCostante;
    //-----------------------
    [SerializeField, LineHorizontalStackable]
    bool inspector_lineaOrizzontale_12;
    [Header("Se trasformi spostera' i volumi registrati, basta registra un nuovo Shaker")]
    [Tooltip("Lo shake influenzera' i volumi")]
    public bool usaVolumi;
    [Tooltip("Utile per usare solo i volumi che hanno isObserve o RegisterOnEnable")]
    [EnableIf(comparisonType = ComparisonType.BooleanSelf)]
    public bool prendiAncheVolumiInattivi;
    [EnableIf(comparisonType = ComparisonType.BooleanSelf)]
    [Tooltip("Utile per inserimento prima di observers oppure non aggiornabili (ObservAnimator)")]
    public bool cercaVolumiOnEnable;
    [EnableIf(comparisonType = ComparisonType.BooleanSelf)]
    [Tooltip("Observer : usa volumi successivi, Manuale : solo volumi non observer")]
    public TipoRicercaVolumi metodoRicercaVolumi;
    [EnableIf(comparisonType = ComparisonType.BooleanSelf), HeaderStackable(color = 0)]
    [SerializeField]
    bool inspector_header_132;
    [EnableIf(comparisonType = ComparisonType.Boolean, target = nameof(metodoRicercaVolumi), booleanComparisonType = BooleanComparisonType.FalseIfFieldDifferentFromTargetValue, compareToValue = TipoRicercaVolumi.Continua), HeaderStackable(color = 0)]
    [SerializeField]
    bool inspector_header_133;
    [EnableIf(comparisonType = ComparisonType.Boolean, target = nameof(usaVolumi), booleanComparisonType = BooleanComparisonType.TrueIfFieldEqualsTargetValue), HeaderStackable(color = 0)]
    [SerializeField]
    bool inspector_header_134;

    [EnableIf(comparisonType = ComparisonType.Boolean, target = nameof(metodoRicercaVolumi), booleanComparisonType = BooleanComparisonType.FalseIfFieldDifferentFromTargetValue, compareToValue = TipoRicercaVolumi.Manuale), ButtonInspector("CercaVolumi")]
    [SerializeField]
    bool inspector_bottone_46;
    [EnableIf(comparisonType = ComparisonType.Boolean, target = nameof(metodoRicercaVolumi), booleanComparisonType = BooleanComparisonType.FalseIfFieldDifferentFromTargetValue, compareToValue = TipoRicercaVolumi.Continua), Tooltip("In secondi, ogni quanto cerca i volumi")]
    public float frequenzaAggiornamentoRicercaVolumi;
    [EnableIf(comparisonType = ComparisonType.Boolean, target = nameof(usaVolumi), booleanComparisonType = BooleanComparisonType.TrueIfFieldEqualsTargetValue), Reordable]
    public List<VolumeShaker> listaVolumi;
    //-----------------------
    [SerializeField, LineHorizontalStackable]
    bool inspector_lineaOrizzontale_10;
    [Header("Oneshot - animazione con curva a parte")]
    [ButtonInspector("OneShotInspector")]
    [SerializeField]
    bool inspector_bottone_74;
    [Tooltip("Non guardare in play mode, serve solo per test dall'editor")]
    [SerializeField]
    public OneShotShake oneShotTest;

    public List<OneShotShake> listaOneShot = new List<OneShotShake>();

    //Volumes
    private float timerAggiornamentoRicercaVolumi;

    private Vector3 posizioneRandomPrecedente;
    private Vector3 posizioneRandom;
    private float timer;
    private float parametro;
    private float intensitaOneShot;
    private bool wasAttivo;
    private Vector3 posizioneLocalIniziale;
    private bool isUI;
    private RectTransform rectTransform;

    //Properties
    private bool IsRicercaManuale() { return metodoRicercaVolumi == TipoRicercaVolumi.Manuale; }
    private bool IsRicercaContinua() { return metodoRicercaVolumi == TipoRicercaVolumi.Continua; }
    private bool IsRicercaObserver() { return metodoRicercaVolumi == TipoRicercaVolumi.Observer; }

    private void Awake()
    {
        #region Controlla se siamo su un elemento UI

        Transform currentTransform = this.transform;
        // Walks up the parents until a Canvas is found, so a nested UI element is also treated as
        // UI and moved through its RectTransform.
        while (!isUI && currentTransform != null)
        {
            if (currentTransform.gameObject.GetComponent<Canvas>() != null)
                isUI = true;

            currentTransform = currentTransform.parent;
        }

        if (isUI)
        {
            rectTransform = GetComponent<RectTransform>();
        }
        #endregion

        // The rest position is captured once here, so moving the object after Awake is undone
        // whenever the shake stops or runs.
        if (isUI)
            posizioneLocalIniziale = rectTransform.localPosition;
        else
            posizioneLocalIniziale = transform.localPosition;
    }


    private void OnEnable()
    {
        if (usaVolumi)
            CercaVolumi();
    }

    private void LateUpdate()
    {
        // One-shot bursts add their current strength while they last, then are dropped.
        intensitaOneShot = 0;
        for (int i = listaOneShot.Count - 1; i >= 0; i--)
        {
            OneShotShake oneShot = listaOneShot[i];
            oneShot.Update();
            intensitaOneShot += oneShot.GetIntensitaCorrente();
            if (oneShot.IsTerminato())
                RimuoviOneShot(oneShot);
        }

        // While active, bursting or still easing back from the last target the shake moves;
        // otherwise the object is pinned to its rest position every frame.
        if (attivo || intensitaOneShot > 0 || parametro != 0)
        {
            if (timer < tempoMovimento)
            {
                // Unscaled time, so the shake keeps moving while the game is paused or slowed.
                timer += Time.unscaledDeltaTime;
                if (isUI)
                    rectTransform.localPosition = posizioneLocalIniziale + Vector3.Lerp(posizioneRandomPrecedente, posizioneRandom, curvaMovimento.Evaluate(timer / tempoMovimento));
                else
                    transform.localPosition = posizioneLocalIniziale + Vector3.Lerp(posizioneRandomPrecedente, posizioneRandom, curvaMovimento.Evaluate(timer / tempoMovimento));
            }
            else
            {
                // The old target becomes the new start, so consecutive moves join without a jump.
                posizioneRandomPrecedente = posizioneRandom;
                GeneraPosizioneRandom();
                timer = 0;

            }
        }
        else
            if (isUI)
            rectTransform.localPosition = posizioneLocalIniziale;
        else
            transform.localPosition = posizioneLocalIniziale;


        if (usaVolumi)
        {
            //Se il metodo di ricerca e quello continuo cerchiamo i volumi ogni tot secondi
            if (IsRicercaContinua())
            {
                timerAggiornamentoRicercaVolumi += Time.unscaledDeltaTime;

                // With a frequency of zero or less the volumes are searched again every frame.
                if (timerAggiornamentoRicercaVolumi >= frequenzaAggiornamentoRicercaVolumi)
                {
                    CercaVolumi();
                    timerAggiornamentoRicercaVolumi = 0;
                }
            }

            //Aggiorniamo tutti i volumi
            for (int i = 0; i < listaVolumi.Count; i++)
            {
                float nuovoShake = 0;

                //Se il volume e inattivo o non e pronto skippo
                if (!listaVolumi[i].shakeAttivo || !listaVolumi[i].isReadyToShake)
                    continue;

                //Peschiamo il nuovo shake e lo applichiamo,funziona come una media dei vari shake
                nuovoShake = intensita;

                // A volume that does not contribute still receives the shake, but its nuovoShake
                // is zero.
                listaVolumi[i].nuovoShake = nuovoShake * (listaVolumi[i].contribusce ? 1 : 0);

                //Lo applichiamo
                listaVolumi[i].shake = nuovoShake;

                //Chiamiamo il completo shaking per aggiornare lo stato di tutti i volumi, si deve chiamare update su tutti perche
                //lo shake potrebbe venire applicato a tutti quelli con volume a 0, quindi bisogna dargli il tempo di disattivarsi
                listaVolumi[i].CompleteShaking();
            }
        }
        return;
    }

    public void Attiva()
    {
        attivo = true;
    }

    public void Disattiva()
    {
        // Calling it twice has no effect; the targets are zeroed only on the first call.
        if (attivo == false)
            return;

        //Reindiriziamo le posizioni ZERO. Facendo l'AMA del bersaglio non funziona ma non fa un reset instantaneo così si spegne dolcemente.
        posizioneRandomPrecedente = Vector3.zero;
        posizioneRandom = Vector3.zero;
        attivo = false;
    }

    /// <summary>
    /// Picks the next random target; when inactive the range is zero, so the target falls back to
    /// no displacement.
    /// </summary>
    private void GeneraPosizioneRandom()
    {
        float probabilita = 0;

        if (attivo)
        {
            probabilita = intensita;
        }
        probabilita += intensitaOneShot;

        #region Somma valori shake singoli
        // Siccome mettiamo un modificatore aumenta moltiplicando la componente per il suo valore
        Vector3 intensitaCostanteModificata = new Vector3(intensitaCostante * (10.0f + modificatoreIntensita.x) / 10.0f,
                                                            intensitaCostante * (10.0f + modificatoreIntensita.y) / 10.0f,
                                                            intensitaCostante * (10.0f + modificatoreIntensita.z) / 10.0f);
        //Moltiplichiamo in decimal per problemi di calcolo con i floating point e si evita cosi la notazione scientifica
        //Dato che posso' essere due numeri floating vanno convertiti in decimali
        Vector3 intensitaGlobale = new Vector3((float)((decimal)probabilita * (decimal)intensitaCostanteModificata.x),
                                                (float)((decimal)probabilita * (decimal)intensitaCostanteModificata.y),
                                                (float)((decimal)probabilita * (decimal)intensitaCostanteModificata.z));


        #endregion

        // Random.Range(0, n) returns 0 when n is 0; intensita 0.5 gives a value in 0 to 0.499 in
        // steps of 0.001.
        parametro = UnityEngine.Random.Range(0, (int)(probabilita * 1000)) / 1000.0f;

        posizioneRandom = parametro * intensitaGlobale;
    }

    //------------ Metodi per volumi ----------------
    /// <summary>
    /// Ricerca tutti i volumi usabili per lo shaking   
    /// </summary>
    public void CercaVolumi()
    {
        if (listaVolumi == null)
            listaVolumi = new List<VolumeShaker>();

        //ATTENZIONE : Ricavo i volumi dai volumi gia' registrati, questo perche registrati ci siamo sicuri
        //che i volumi si aggiornano. Il problema e che se ricaviamo dalla scena i volumi che non hanno
        //isObserve attivo, il volume non si autospegne e rimane in shaking perenne.
        //isObserve :serve quando abbiamo dei volumi inattivi all'avvio che vengono attivati dinamicamente 
        //quando la camera arrivera sulla scene giusta. Bisogna registrarli ma este fasi possiamo essere certi
        //che i volumi non sono animati dagli shakers.

        //Se vogliamo preservare i volumi gia' aggiunti non basta svuotare la lista e ricercarne di nuovi
        List<VolumeShaker> newList = new List<VolumeShaker>();

        //Se non usiamo i volumi non entra nemmeno nel for
        for (int i = 0; i < listaVolumi.Count; i++)
        {
            if (listaVolumi[i] == null)
                continue;

            //Se vogliamo prendere anche i volumi inattivi disabilitiamo il controllo
            //attivo : se fosse -1 viene preso anche il volume
            if (!prendiAncheVolumiInattivi)
                if (!listaVolumi[i].gameObject.activeInHierarchy || !listaVolumi[i].enabled)
                    continue;

            // A volume whose shakers array is null makes Array.IndexOf throw.
            if (Array.IndexOf(listaVolumi[i].shakers, this) == -1)
                continue;

            //Se il volume ha lo stesso shaker aggiunto lo teniamo
            newList.Add(listaVolumi[i]);
        }
        // Building a new list keeps only the checked volumes without changing the order they were
        // added in.
        listaVolumi = newList;

        //Se e manuale o se e gia previsto il ricerca all'onenable non facciamo check
        if (!IsRicercaManuale() && !cercaVolumiOnEnable)
        {
            if (listaVolumi.Count == 0)
            {
                listaVolumi.AddRange(FindObjectsOfType<VolumeShaker>(true));
            }

            //ATTENZIONE su questa cosa del Find del volume
            //serve per sicurezza predisponeno di essere aggiornati.
            //Capita il caso (e' capitato anche alla versione vecchia
            //ci sono dei volumi che sono istanziati dinamicamente,
            //che non si vedono, per mostrli si spostano semplicemente.
            //Questi volumi non hanno su lo shake observer dato che
            //non e detto necessario disattivarli per visualizerli e avere
            //quindi un costo maggiore in memoria e in tempo.
            //Nella vecchia release non era interessante disattivarli
            //perche tanto non aggiornava i volumi,
            //in questa versione sono stati cambiati gli aggiornameti
            //e bisogna fare molta attenzione
        }
        else if (!cercaVolumiOnEnable)
            for (int i = 0; i < listaVolumi.Count; i++)
            {
                if (Array.IndexOf(listaVolumi[i].shakers, this) == -1)
                    listaVolumi[i].shakers = listaVolumi[i].shakers.Append(this).ToArray();
            }
    }

    /// <summary>
    /// Aggiunge questo shake ad un volume o si registra nella sua lista.
    /// Il volume usera un nuovo sguardo solo se il peso di questo shaker e maggiore del suo attuale.
    /// </summary>
    /// <param name="volume"></param>
    public void RegistraVolume(VolumeShaker volume)
    {
        if (!listaVolumi.Contains(volume))
        {
            listaVolumi.Add(volume);
        }

        if (Array.IndexOf(volume.shakers, this) == -1)
            volume.shakers = volume.shakers.Append(this).ToArray();
    }

    /// <summary>
    /// Rimuove questo shake
    /// </summary>
    /// <param name="volume"></param>
    public void UnregistraVolume(VolumeShaker volume)
    {
        if (listaVolumi.Contains(volume))
        {
            listaVolumi.Remove(volume);
        }
        // Removes every copy of this shaker from the volume, including any duplicates.
        volume.shakers = volume.shakers.Where(shaker => shaker != this).ToArray();
    }

    private void OneShotInspector()
    {
        OneShot(oneShotTest);
    }

    public void OneShot(OneShotShake oneShot)
    {
        if (oneShot == null)
            return;

        AggiungiOneShot(oneShot);
    }


    /// <summary>
    /// Builds a one-shot burst; with no curve given it drops smoothly from full strength to zero
    /// over tempo seconds.
    /// </summary>
    public void OneShot(float intensita = 0.5f, float tempo = 0.15f, AnimationCurve curva = null)
    {
        if (curva == null)
            curva = AnimationCurve.EaseInOut(0, 1, 1, 0);

        
        //Quindi intensita con parametro segna la distanza massima	
        OneShotShake oneShot = new OneShotShake();
        oneShot.intensita = intensita;
        oneShot.tempo = tempo;
        oneShot.curva = curva;

        OneShot(oneShot);
    }


    private void AggiungiOneShot(OneShotShake oneShot)
    {
        if (this.listaOneShot == null) this.listaOneShot = new List<OneShotShake>();
        this.listaOneShot.Add(oneShot);
    }

    private void RimuoviOneShot(OneShotShake oneShot)
    {
        this.listaOneShot.Remove(oneShot);
    }

    private void OnValidate()
    {
        // Only during play mode, so editing the inspector in edit mode leaves the constant value
        // alone.
        if (usaCostante && Application.isPlaying)
            intensitaCostante = intensita;
    }

    private void Reset()
    {
        listaOneShot = new List<OneShotShake>();

        oneShotTest = new OneShotShake();
        oneShotTest.tempo = 0.5f;
        oneShotTest.intensita = 0.5f;
        // This test curve goes from 0 to 0.5 and never reaches full strength.
        oneShotTest.curva = AnimationCurve.EaseInOut(0, 0, 1, 0.5f);
    }

    public enum TipoRicercaVolumi
    {
        //Vengono presi i Volumi da me 
        //non quelli che per caso hanno me come shake
        Manuale,
        /// <summary>
        /// NON RACCOMANDATO : Hack per volumi esterni che possono spostarsi
        /// in runtime e quindi pusacare successivi volumi che magari hanno
        /// l' observe attivo e cosi' non vanno piu' aggiornati
        /// </summary>
        Continua, Observer
    }
}
