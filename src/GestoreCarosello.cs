/*
 * Runs a horizontal card carousel whose cards sit under blocco. Dragging moves blocco along x, and
 * ApplicaScala then resizes each card through curvaIngrandimento and gives focus to the card
 * nearest the carousel's own x. Per-frame finger deltas go into a short buffer whose average
 * drives both the drag and the release, where a tween carries the block on with inertia. Nothing
 * moves until InizializzaCarosello succeeds; it is reached from Start (with inizializzaOnStart),
 * CreaCarosello or Resetta, after PrendiSchede or AggiungiScheda has filled the card list.
 */
using System.Collections.Generic;
using UnityEngine;

public class GestoreCarosello : MonoBehaviour
{
    #region VARIABILI E COMPONENTI
    [Header("Settings scala schede")]
    public bool inizializzaOnStart=false;

    [Header("Movimenti del carosello")]
    public float modificatoreDistanzaIngrandimento = .2f;
    public float scalaMinimaScheda=.2f;

    public AnimationCurve curvaIngrandimento = new AnimationCurve();
    [Header("Settings Inerzia")]
    public float potenzaInerzia = 1f;
    public float durataInerzia = 1f;
    public AnimationCurve curvaInerzia = new AnimationCurve();
    public int frameSamplingDirezioneInerzia=5;

    [Header("Lista delle schede del carosello")]
    [SerializeField, ButtonInspector(nameof(PrendiSchede))] private bool inspector_bottone_23;
    public List<Transform> listaSchede = new List<Transform>();

    [Space]
    public Transform blocco;
    [Tooltip("Distanza tra le schede aggiunte con AggiungiScheda.")]
    public float distanzaOggetti = 2f;
    /// <summary>
    /// Index of the card in focus; Fwd and Back bring the carousel to it.
    /// </summary>
    [HideInInspector] public int numeroInFocus = 0;

    private Tween tweenInerzia;
    /// <summary>
    /// Holds the last frameSamplingDirezioneInerzia finger deltas along x. OnKeepScroller writes
    /// the newest into the last slot and Update shifts everything one slot left each frame, so a
    /// delta drops out after that many frames.
    /// </summary>
    private float[] listaDeltaToccoSmooth;
    private bool isScrolling = false;
    /// <summary>
    /// World distance between the first two cards; half of it is the focus window in ApplicaScala.
    /// With a single card it keeps its last value (0 at first), so a lone card is focused only when
    /// exactly at the centre.
    /// </summary>
    private float distanzaTraSchede=0f;
    private float scalaInizialeScheda = 1f;
    /// <summary>
    /// Allowed range for the block's local x: x is the far end (negative) and y is 0. Four cards 2
    /// apart give (-6, 0).
    /// </summary>
    private Vector2 limiti = Vector2.zero;
    private ElementoCarosello[] elementiCarosello;
    [HideInInspector] public bool inizializzato = false;
    private bool schedeCreate = false;
    /// <summary>
    /// True until ApplicaScala first gives focus, so only that first focused card receives
    /// primaAccensione true.
    /// </summary>
    private bool primaAccensione=true;

    Vector3 posizioneInizialeBlocco;
    #endregion

    #region GESTIONE PRINCIPALE
    void Start()
    {
        if (this.inizializzaOnStart)
        {
            this.InizializzaCarosello();
        }
    }


    /// <summary>
    /// Replaces the list with blocco's direct children in hierarchy order; grandchildren are not
    /// taken.
    /// </summary>
    void PrendiSchede()
    {
        if (this.blocco == null)
        {
            Debug.LogWarning("Carosello: riferimento al blocco delle schede non impostato.");
            return;
        }

        this.listaSchede.Clear();

        for (int i = 0; i < this.blocco.childCount; i++)
        {
            Transform scheda = this.blocco.GetChild(i);
            this.listaSchede.Add(scheda);
        }
    }

    /// <summary>
    /// Restores the local position recorded by the last successful InizializzaCarosello, or the
    /// origin if none has run.
    /// </summary>
    public void AzzeraPosizioneBlocco()
    {
        this.blocco.localPosition = posizioneInizialeBlocco;
    }

    public void InizializzaCarosello()
    {
        if (this.listaSchede.Count == 0)
        {
            Debug.LogWarning("Carosello: Impossibile inizializzare il carosello perchè non ci sono schede al suo interno.");
            return;
        }

        this.elementiCarosello=new ElementoCarosello[listaSchede.Count];

        for (int i = 0; i < this.listaSchede.Count; i++)
        {
            Transform scheda = this.listaSchede[i];
            // Each card's first child is switched on before the search, because
            // GetComponentInChildren skips inactive objects by default.
            scheda.transform.GetChild(0).gameObject.SetActive(true);
            ElementoCarosello elementoCarosello = scheda.GetComponentInChildren<ElementoCarosello>();
            if (elementoCarosello == null)
            {
                Debug.LogWarning("Carosello: Non ci sono Elementi di tipo ElementoCarosello all'interno del Carosello.");
                // Stops at the first card without an ElementoCarosello, leaving inizializzato, the
                // limits and the recorded block position as they were.
                return;
            }
            this.elementiCarosello[i]=elementoCarosello;
        }

        if (this.listaSchede.Count > 1) this.distanzaTraSchede = (this.listaSchede[1].position - this.listaSchede[0].position).magnitude;

        this.ApplicaScala();

        this.posizioneInizialeBlocco = this.blocco.localPosition;
        // Forces at least one sample so the buffer is never empty: the average divides by its
        // length and the shift writes its last slot.
        if (this.frameSamplingDirezioneInerzia <= 0) this.frameSamplingDirezioneInerzia = 1;
        this.listaDeltaToccoSmooth = new float[this.frameSamplingDirezioneInerzia];

        if (this.listaSchede.Count > 1)
        {
            // The limits assume even spacing. With spacing 2 and four cards laid out from local x
            // 0, the block may go from -6 to 0; at -6 the last card reaches the block's origin.
            float distanza = -(this.listaSchede[0].transform.position - this.listaSchede[1].transform.position).magnitude;
            Vector2 estremi = new Vector2(distanza * (this.listaSchede.Count - 1), 0);
            this.limiti = estremi;
        }

        this.scalaInizialeScheda = this.listaSchede[0].localScale.x;
        this.inizializzato = true;
    }

    void Update()
    {
        if (!this.inizializzato) return;

        // The UI checks run only while the mouse button is not held. A pointer over UI then skips
        // the idle reset and the buffer shift for that frame.
        if (Input.GetMouseButtonUp(0) || Input.GetMouseButton(0) == false)
        {
            //Check for touches on the UI and block them
            if (Input.touchCount > 0 && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(0))
            {
                return;
            }
            //Ignore mouse clicks that are over some UI
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }
        }

        

        {
            // When idle (no inertia, no drag), the buffer is emptied, the block is pinned to y 0
            // (and to z 0, through Vector2), and scale and focus are recomputed every frame.
            if (!this.IsInerziaInCorso() && this.isScrolling == false)
            {
                this.listaDeltaToccoSmooth = new float[this.frameSamplingDirezioneInerzia];
                this.blocco.localPosition = new Vector2(this.blocco.localPosition.x, 0f);
                this.ApplicaScala();
            }
        }

        // Ages the buffer by one slot, so deltas stop counting a few frames after the finger
        // stops.
        this.AzzeraSpostamentoDeltaTocco();
    }

    /// <summary>
    /// Scale depends on each card's x relative to the block across the whole row; with a single
    /// card distanzaMassima is 0 and the card takes the curve's value at 0.
    /// </summary>
    private void ApplicaScala()
    {
        // The curve input is the card's distance from the first card plus the block's world x,
        // divided by the row's world width. Cards at x 0, 2, 4 and 6 with the block at 0 give 0,
        // 1/3, 2/3 and 1.
        float distanzaMassima = Mathf.Abs(this.listaSchede[0].position.x - this.listaSchede[this.listaSchede.Count - 1].position.x);
        float offset = this.listaSchede[0].position.x - this.blocco.position.x;

        int schedaInFocus = -1;
        for (int i = 0; i < this.listaSchede.Count; i++)
        {
            Transform scheda = this.listaSchede[i];
            float scala = 1;

            float normalizzazioneDistanza = curvaIngrandimento.Evaluate((distanzaMassima > 0 ? 1 / distanzaMassima : 0) * (scheda.position.x - offset));

            // The curve is applied a second time to its own output, then multiplied by
            // modificatoreDistanzaIngrandimento and added to a floor of max(1 - modifier,
            // scalaMinimaScheda). With a modifier of 0.2, a curve value of 1 gives 1.0 and a value
            // of 0 gives 0.8.
            scala = (curvaIngrandimento.Evaluate(normalizzazioneDistanza) * this.modificatoreDistanzaIngrandimento) + Mathf.Max(1 - this.modificatoreDistanzaIngrandimento, this.scalaMinimaScheda);

            this.listaSchede[i].localScale = new Vector3(scala, scala, scala);

            // Focus is measured from this component's own x, not from the block's.
            float deltaPosizione = (this.transform.position.x - scheda.position.x);
            // A card is in focus within half the spacing of the carousel's centre; only the first
            // such card gets focus, others keep their state.
            if (Mathf.Abs(deltaPosizione) <= (this.distanzaTraSchede / 2))
            {
                if (schedaInFocus == -1)
                {
                    if (this.primaAccensione)
                    {
                        this.primaAccensione = false;
                        this.elementiCarosello[i].SetFocus(true, true);
                    }
                    else this.elementiCarosello[i].SetFocus(true);
                    // This runs on every scale pass, so the central card gets SetFocus(true) again
                    // each frame; SchedaCaroselloMain and SchedaCaroselloCollection return early
                    // when already in focus.
                    schedaInFocus = i;
                    this.numeroInFocus = i;
                }
                continue;
            }
            else
            {
                this.elementiCarosello[i].SetFocus(false);
            }
        }
    }
    #endregion

    #region GESTIONE SCROLLER
    /// <summary>
    /// Mean of the buffer: five slots holding 0, 0, 0.1, 0.2 and 0.3 give 0.12.
    /// </summary>
    private float PrendiSpostamentoDeltaTocco()
    {
        float sommaDelta = 0;

        for (int i = 0; i < this.listaDeltaToccoSmooth.Length; i++)
        {
            sommaDelta += this.listaDeltaToccoSmooth[i];
        }

        return sommaDelta / this.listaDeltaToccoSmooth.Length;
    }

    private void AzzeraSpostamentoDeltaTocco()
    {
        for (int i = 0; i < this.listaDeltaToccoSmooth.Length - 1; i++)
        {
            this.listaDeltaToccoSmooth[i] = this.listaDeltaToccoSmooth[i + 1];
        }
        this.listaDeltaToccoSmooth[this.listaDeltaToccoSmooth.Length - 1] = 0;
    }

    /// <summary>
    /// Only marks a drag, so Update stops the idle reset; the block doesn't move yet.
    /// </summary>
    public void OnPressScroller(Tocco tocco)
    {
        this.isScrolling = true;
    }

    public void OnBeginDragScroller(Tocco tocco)
    {
        // A running inertia slide stops where it is, so the finger takes over from that point.
        this.CancellaTweenInerzia();
        this.isScrolling = true;
        this.OnKeepScroller(tocco);
    }

    public void OnKeepScroller(Tocco tocco)
    {
        if (!this.inizializzato) return;
        // How far the finger moved along x since the last frame, in world units.
        float deltaPosizione = tocco.posizioneWorld.x - tocco.posizioneWorldPrecedente.x;

        // Several calls in one frame overwrite the same slot, so only the last delta of the frame
        // counts.
        this.listaDeltaToccoSmooth[this.listaDeltaToccoSmooth.Length - 1] = deltaPosizione;

        Debug.Log(tocco);

        float spostamentoMedioDaMemoria = this.PrendiSpostamentoDeltaTocco();
        // The averaged step is clamped into the limits: with limits (-6, 0), the block at -5.9 and
        // an average of -0.2, the block stops at -6. Each step also resets y and z to 0.
        float destinazione = this.blocco.localPosition.x + spostamentoMedioDaMemoria < this.limiti.x ?
        this.limiti.x : this.blocco.localPosition.x + spostamentoMedioDaMemoria > this.limiti.y ? this.limiti.y : this.blocco.localPosition.x + spostamentoMedioDaMemoria;

        this.blocco.localPosition = new Vector3(destinazione, 0f, 0f);

        this.ApplicaScala();
    }

    public void OnReleaseScroller(Tocco tocco)
    {
        this.isScrolling = false;
        if (this.inizializzato)
        {
            // No new throw starts while an earlier inertia slide is still running.
            if (!this.IsInerziaInCorso())
            {
                float spostamentoMedioDaMemoria = this.PrendiSpostamentoDeltaTocco();

                // The throw length is the averaged delta times potenzaInerzia, clamped as in a
                // drag: block at -2, average -0.3 and power 5 give -3.5. The block ends there and
                // is not snapped to a card.
                float destinazione = this.blocco.localPosition.x + (spostamentoMedioDaMemoria) * this.potenzaInerzia;
                if (destinazione < this.limiti.x)
                {
                    destinazione = this.limiti.x;

                }
                else if (destinazione > this.limiti.y)
                {
                    destinazione = this.limiti.y;
                }
                this.MuoviBlocco(destinazione, this.durataInerzia);
            }
        }
    }

    /// <summary>
    /// Cancels the inertia tween, if one is running, leaving the block where it stopped; before any
    /// tween (or initialisation) it does nothing.
    /// </summary>
    public void CancellaTweenInerzia()
    {
        if (this.tweenInerzia != null) LorrariaTween.Cancella(this.tweenInerzia);
        this.tweenInerzia = null;
    }

    private bool IsInerziaInCorso()
    {
        return this.tweenInerzia != null && this.tweenInerzia.isPlaying;
    }

    /// <summary>
    /// Slides the block along x to destinazione with the inertia curve (at once when durata is 0).
    /// </summary>
    private void MuoviBlocco(float destinazione, float durata)
    {
        // Only one tween runs at a time; a new move replaces any running one.
        this.CancellaTweenInerzia();
        Vector2 arrivo = new Vector2(destinazione, this.blocco.localPosition.y);
        if (durata <= 0f)
        {
            this.blocco.localPosition = arrivo;
            this.ApplicaScala();
            return;
        }
        // Each tween step moves the block and re-runs ApplicaScala, so cards resize and focus
        // changes during the slide. The arrival point keeps the current y and sets z to 0.
        this.tweenInerzia = LorrariaTween.Valore(this.blocco.gameObject, (Vector2)this.blocco.localPosition, arrivo, durata)
            .SetCurvaAnimazione(this.curvaInerzia)
            .SetOnUpdate((Vector2 posizione) => { this.blocco.localPosition = posizione; this.ApplicaScala(); });
    }
    #endregion

    #region NAVIGAZIONE
    /// <summary>
    /// Puts a card at the end of the row, distanzaOggetti after the last one.
    /// </summary>
    public void AggiungiScheda(GameObject scheda)
    {
        // The position is in the block's local space: with distanzaOggetti 2, the third card added
        // lands at x 4. The carousel is not re-initialised here.
        scheda.transform.SetParent(this.blocco, false);
        scheda.transform.localPosition = Vector3.right * this.distanzaOggetti * this.listaSchede.Count;
        this.listaSchede.Add(scheda.transform);
    }

    /// <summary>
    /// Builds the carousel from the cards added and centres the card numeroInFocus.
    /// </summary>
    public void CreaCarosello()
    {
        // The block returns to the origin first, so the limits, the scale and the recorded start
        // position are worked out with the row unshifted.
        this.blocco.localPosition = Vector3.zero;
        int schedaInFocus = this.numeroInFocus;
        this.InizializzaCarosello();
        // Initialising gives the focus to the card at the centre: the card asked for is brought there.
        this.numeroInFocus = schedaInFocus;
        // Duration 0 places the block at once; if initialisation fails, the block stays at the
        // origin.
        if (this.inizializzato) this.VaiAllaScheda(0f);
    }

    /// <summary>
    /// Takes a card out of the row and closes the gap.
    /// </summary>
    public void EliminaIndice(int indice)
    {
        // The card leaves the list before Destroy, which acts only at the end of the frame, so
        // Resetta works on the list without it. With five cards and focus 4, deleting index 4
        // moves the focus to 3.
        Transform scheda = this.listaSchede[indice];
        this.listaSchede.RemoveAt(indice);
        Destroy(scheda.gameObject);
        if (this.numeroInFocus >= this.listaSchede.Count) this.numeroInFocus = this.listaSchede.Count - 1;
        this.Resetta();
    }

    /// <summary>
    /// Lines the cards up again (the children of the block when none were added) and centres the
    /// card numeroInFocus.
    /// </summary>
    public void Resetta()
    {
        if (this.listaSchede.Count == 0) this.PrendiSchede();
        // Cards are spaced evenly by distanzaOggetti from local x 0, replacing any earlier layout.
        for (int i = 0; i < this.listaSchede.Count; i++)
            this.listaSchede[i].localPosition = Vector3.right * this.distanzaOggetti * i;
        this.blocco.localPosition = Vector3.zero;
        int schedaInFocus = this.numeroInFocus;
        this.InizializzaCarosello();
        // Initialising gives the focus to the card at the centre: the card asked for is brought there.
        this.numeroInFocus = schedaInFocus;
        if (this.inizializzato) this.VaiAllaScheda(0f);
    }

    /// <summary>
    /// Neither Fwd nor Back changes numeroInFocus; both slide over durataInerzia to the card that
    /// index names when called.
    /// </summary>
    public void Fwd()
    {
        this.VaiAllaScheda(this.durataInerzia);
    }

    public void Back()
    {
        this.VaiAllaScheda(this.durataInerzia);
    }

    private void VaiAllaScheda(float durata)
    {
        if (!this.inizializzato || this.listaSchede.Count == 0) return;
        // The index is clamped first. The block then goes to minus the card's local x, which puts
        // that card on the block's origin: a card at local x 4 moves the block to -4.
        this.numeroInFocus = Mathf.Clamp(this.numeroInFocus, 0, this.listaSchede.Count - 1);
        this.MuoviBlocco(-this.listaSchede[this.numeroInFocus].localPosition.x, durata);
    }
    #endregion

    #region SPAWNER
    /// <summary>
    /// Fills blocco with numeroOggetti prefab copies named from Opzione_1, spaced by
    /// distanzaTraGliOggetti and shifted so the chosen element sits at local 0. Five items 2 apart,
    /// centred on index 2, sit at -4, -2, 0, 2 and 4. They are not added to listaSchede.
    /// </summary>
    public GameObject[] SpawnaContenutiCarosello(GameObject prefab, int numeroOggetti, float distanzaTraGliOggetti ,int elementoSuCuiCentrareLaVisuale = 0,Vector3? centro = null, bool allineaAgliElementi=true)
    {
        if (centro == null)
        {
            centro = new Vector3(0f, 0f, 0f);
        }

        if (this.schedeCreate)
        {
            int daRimuovere=schedeCreate?this.blocco.childCount:0;
            // Children are destroyed immediately, so taking index 0 each time walks through all of
            // them as the list shrinks.
            for (int i = 0; i < daRimuovere; i++) GameObject.DestroyImmediate(this.blocco.GetChild(0).gameObject);
        }

        GameObject[] contenuti = new GameObject[numeroOggetti];
        
        int offsetDi = elementoSuCuiCentrareLaVisuale;

        for (int i = 0; i < numeroOggetti; i++)
        {
            GameObject contenuto = GameObject.Instantiate(prefab);
            // Parenting keeps the world pose, but the local position is overwritten right after,
            // so only the carried-over rotation and scale remain.
            contenuto.transform.SetParent(this.blocco, true);
            contenuto.transform.localPosition = new Vector3(distanzaTraGliOggetti*(i-offsetDi), 0f);
            contenuto.name = "Opzione_"+(i+1);
            contenuti[i] = contenuto;
            
            // When not aligning, each copy's first child is moved back onto its parent's origin.
            if(!allineaAgliElementi) contenuto.transform.GetChild(0).localPosition=new Vector3(0,0,0);
        }

        this.schedeCreate = true;

        return contenuti;
    }


    /// <summary>
    /// Acts only after a spawn, and schedeCreate stays true afterwards, so a later spawn also
    /// clears blocco's children first.
    /// </summary>
    public void CancellaCarosello()
    {
        if (this.schedeCreate)
        {
            int daRimuovere=schedeCreate?this.blocco.childCount:0;
            // Destroy is deferred, so the children stay in place within this loop and each is taken by its index.
            for (int i = 0; i < daRimuovere; i++) GameObject.Destroy(this.blocco.GetChild(i).gameObject);
        }
    }
    #endregion

    #region GIZMOS
    /// <summary>
    /// Editor gizmos: green spans the row, widened by modificatoreDistanzaIngrandimento on each
    /// side; yellow marks the block's x and blue each card's x. All are drawn at world y 0 and z 0.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        if (this.blocco != null && this.listaSchede.Count > 0)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawLine(new Vector3(this.listaSchede[0].position.x - this.modificatoreDistanzaIngrandimento, 0f, 0f), new Vector3(this.listaSchede[this.listaSchede.Count - 1].position.x + this.modificatoreDistanzaIngrandimento, 0f, 0f));

            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(new Vector3(this.blocco.position.x, .5f, 0f), new Vector3(this.blocco.position.x, -.5f, 0f));

            Gizmos.color = Color.blue;
            for (int i = 0; i < this.listaSchede.Count; i++)
            {
                Transform scheda = this.listaSchede[i];
                Gizmos.DrawLine(new Vector3(scheda.position.x, .5f, 0f), new Vector3(scheda.position.x, -.5f, 0f));
            }
        }
    }
    #endregion
}
