using System.Collections;
using UnityEngine;

/// <summary>
/// Controller of the running level: builds the rungs from the Livello, starts the countdown, follows the
/// player to the top or to a death and the respawn at the checkpoint, and writes the stars into the save.
/// </summary>
public class ControllerLivello : MonoBehaviour
{
    [Header("Livello")]
    public Livello livello;
    public Ambientazione ambientazioneDaUsare;
    public Piolo prefabPiolo;
    public Transform contenitorePioli;
    [Tooltip("Altezza del primo piolo sopra il piano")]
    public float altezzaBase;
    [Tooltip("Altezza del primo piolo nel mondo")]
    public float altezzaVeraBase;
    [ReadOnly] public Piolo[] pioli;

    [Header("Riferimenti")]
    public Giocatore giocatore;
    public TimerCooldown timerCooldown;
    public Interfaccia interfaccia;
    public MenuPostStory menuPostStory;
    public MenuPostArcade menuPostArcade;
    public MenuPostRace menuPostRace;
    public OrologioDaPolso orologio;

    [Header("Eventi")]
    [Tooltip("Mostra i passi del tutorial che gli eventi del livello nominano")]
    public Tutorial tutorial;
    [ReadOnly] public EventoLivelloRuntime[] eventiPiolo;

    [Header("Batteria")]
    public Renderer batteria;
    public Color coloreCaricaDiDefault = Color.white;
    public Color coloreCambioCaricaComboCompletata = Color.green;
    public Color coloreCambioCaricaComboInterrotta = Color.red;
    public Color coloreCambioCaricaRageMode = Color.yellow;

    [Header("Checkpoint")]
    [ReadOnly] public Piolo spawnPiolo;
    [ReadOnly] public Piolo checkpointAttuale;
    [ReadOnly] public Vector3 posizioneSpawnMani;
    public float tempoPrimaDiRinascere = 1.5f;

    [Header("Stato")]
    [ReadOnly] public bool partitaIniziata;
    [ReadOnly] public bool modalitaBarra;
    [ReadOnly] public bool passaAStoryProssimoLivello;
    [ReadOnly] public bool punteggioStory;
    [ReadOnly] public bool livelloNuovo;
    [ReadOnly] public int idLivello;
    [ReadOnly] public int morti;
    [ReadOnly] public float tempoPartita;

    [Header("Arcade e Race")]
    [Tooltip("Nuovo record arcade: la schermata finale apre la polaroid")]
    [ReadOnly] public bool punteggioArcade;
    [ReadOnly] public bool arcadeRinasci;
    [ReadOnly] public RisultatiArcade risultatiArcade;
    [ReadOnly] public RisultatiRace risultatiRace;
    [Tooltip("Genera i blocchi dell'arcade dai pezzi dell'ambientazione")]
    public EditorLivelli editorLivelli;
    public CheckPointArcade prefabCheckPointArcade;
    [Tooltip("Pioli rimasti sopra il giocatore quando l'arcade aggiunge il blocco successivo")]
    public int pioliPrimaDelBloccoSuccessivo = 10;

    /// <summary>
    /// Fine di una partita arcade: i pioli saliti sono il punteggio, che il Controller confronta col record e
    /// salva; poi si apre la schermata finale.
    /// </summary>
    public void FineArcade()
    {
        partitaIniziata = false;

        int metriPercorsi = Mathf.Max(0, Mathf.RoundToInt((checkpointAttuale.transform.position.y - spawnPiolo.transform.position.y) / Costanti.distanzaPioliY));
        risultatiArcade = Controller.Instance.NuovoPunteggioArcade(metriPercorsi);
        punteggioArcade = risultatiArcade.risultato == RisultatoArcade.NewRecord;
        // Il tempo già salvato riparte da zero: dopo una rinascita si aggiunge solo quello giocato da allora.
        Controller.Instance.AggiungiTempoDiGioco(tempoPartita, Modalita.Arcade);
        tempoPartita = 0f;

        interfaccia.bloccoGioco.SetActive(false);
        interfaccia.bloccoPostGioco.SetActive(true);
        // Dopo una rinascita la schermata è già partita: la si riapre col nuovo punteggio.
        if (morti > 1) menuPostArcade.Start();
        else menuPostArcade.gameObject.SetActive(true);
    }

    /// <summary>
    /// Fine della race del giorno: il tempo, in sessantesimi di secondo, va al Controller che tiene il record
    /// del giorno; poi si apre la schermata finale.
    /// </summary>
    public void FineRace()
    {
        partitaIniziata = false;

        risultatiRace = Controller.Instance.NuovoTempoRace(Mathf.RoundToInt(tempoPartita * 60), (int)System.DateTime.Now.DayOfWeek.ConvertiGiornoSettimana() + 1);
        Controller.Instance.AggiungiTempoDiGioco(tempoPartita, Modalita.Race);

        interfaccia.bloccoGioco.SetActive(false);
        interfaccia.bloccoPostGioco.SetActive(true);
        menuPostRace.gameObject.SetActive(true);
    }

    /// <summary>
    /// True when the race just finished set the record of its day.
    /// </summary>
    public bool TempoFinitaRace()
    {
        return risultatiRace.isRecord;
    }

    /// <summary>
    /// Il primo blocco dell'arcade: l'EditorLivelli della scena genera i pezzi più facili della sua ambientazione e
    /// ne fa il livello.
    /// </summary>
    private Livello CreaLivelloArcade()
    {
        GeneraBloccoArcade(editorLivelli.ambientazione.pezziArcadeDifficoltaMinima, 0);
        return editorLivelli.SerializzaLivello();
    }

    /// <summary>
    /// L'EditorLivelli genera un blocco della descrizione data dalla posizione data in su.
    /// </summary>
    private void GeneraBloccoArcade(DescrizioneBlocco descrizione, int posizioneIniziale)
    {
        editorLivelli.numeroPioli = posizioneIniziale + descrizione.lunghezzaDesiderata;
        editorLivelli.CambiaDescrizioneBloccoDaGenerare(descrizione);
        editorLivelli.GeneraBloccoLivello(posizioneIniziale);
    }

    /// <summary>
    /// Sopra l'ultimo piolo un blocco dei pezzi più difficili dell'ambientazione, col palloncino del checkpoint alla
    /// sua base.
    /// </summary>
    private void AggiungiBloccoArcade()
    {
        int inizio = pioli.Length;
        GeneraBloccoArcade(editorLivelli.ambientazione.pezziArcadeDifficoltaMassima, inizio);
        DatiPiolo[] mappa = EditorLivelliGenerazione.Piattaforme.PrendiMappa(editorLivelli);

        System.Array.Resize(ref pioli, mappa.Length);
        for (int i = inizio; i < mappa.Length; i++)
        {
            Piolo piolo = Instantiate(prefabPiolo, GetPosizionePiolo(i, altezzaVeraBase), Quaternion.identity, contenitorePioli);
            piolo.name = "Piolo_" + i;
            piolo.Inizializza(this, mappa[i]);
            pioli[i] = piolo;
        }

        CheckPointArcade checkPoint = Instantiate(prefabCheckPointArcade, pioli[inizio].transform.position, Quaternion.identity);
        checkPoint.controllerLivello = this;
        checkPoint.editorLivelli = editorLivelli;
        checkPoint.Inizializza();
    }

    /// <summary>
    /// Posizione del piolo di indice dato: i pioli salgono di Costanti.distanzaPioliY a partire dall'altezza base.
    /// </summary>
    public static Vector3 GetPosizionePiolo(int indice, float altezzaBase)
    {
        return new Vector3(0f, altezzaBase + indice * Costanti.distanzaPioliY, 0f);
    }

    /// <summary>
    /// Altezza del piano sotto la coordinata x: il piano della scala è piatto, a zero.
    /// </summary>
    public static float GetAltezzaPiano(float x)
    {
        return 0f;
    }

    private void Start()
    {
        if (livello == null) livello = Controller.Instance.livelloDaCaricare;
        if (Controller.Instance.modalita == Modalita.Arcade) livello = CreaLivelloArcade();

        ambientazioneDaUsare = livello.ambientazione;
        Controller.Instance.gestoreMateriali.ImpostaMateriali(ambientazioneDaUsare.PrendiAsset());
        // The level's own track, else one of its setting's.
        TracciaMusicale[] tracceAmbientazione = ambientazioneDaUsare.PrendiAsset().tracceMusicali;
        TracciaMusicale traccia = livello.sovrascriviMusica ? livello.tracciaMusicale : tracceAmbientazione[Random.Range(0, tracceAmbientazione.Length)];
        MusicManager.Instance.CambiaTraccia(traccia.name, 1f, 1f);
        if (Controller.Instance.modalita.IsStory()) idLivello = Controller.Instance.GetNumeroLivello(livello);

        CreaPioli();
        eventiPiolo = System.Array.ConvertAll(livello.eventiPiolo, evento => new EventoLivelloRuntime { piolo = evento.piolo, nomeEvento = evento.nomeEvento });

        giocatore.controllerLivello = this;
        giocatore.mosseConsentite = livello.mosseConsentite;
        giocatore.SetCanTap(false);

        StartCoroutine(giocatore.Inizializza());
        // The setting's flying objects watch the player's right hand.
        GameObject[] oggettiVolanti = ambientazioneDaUsare.PrendiAsset().oggettiVolanti;
        if (oggettiVolanti != null)
            foreach (GameObject oggettoVolante in oggettiVolanti)
                Instantiate(oggettoVolante).GetComponent<OggettoVolante>().manoGiocatore = giocatore.manoDestra.transform;

        CambiaColoreBatteria(coloreCaricaDiDefault);

        timerCooldown.controllerLivello = this;
        timerCooldown.IniziaCooldown();
    }

    /// <summary>
    /// Un piolo per ogni elemento della mappa del livello; il primo è lo spawn e il primo checkpoint.
    /// </summary>
    private void CreaPioli()
    {
        pioli = new Piolo[livello.mappa.Length];

        for (int i = 0; i < livello.mappa.Length; i++)
        {
            Piolo piolo = Instantiate(prefabPiolo, GetPosizionePiolo(i, altezzaVeraBase), Quaternion.identity, contenitorePioli);
            piolo.name = "Piolo_" + i;
            piolo.Inizializza(this, livello.mappa[i]);
            pioli[i] = piolo;
        }

        spawnPiolo = pioli[0];
        checkpointAttuale = spawnPiolo;
        posizioneSpawnMani = spawnPiolo.transform.position;
    }

    /// <summary>
    /// Chiamato dal conto alla rovescia: il giocatore può toccare e la partita si registra per la polaroid.
    /// </summary>
    public void IniziaPartita()
    {
        partitaIniziata = true;
        giocatore.SetCanTap(true);
        ShareManager.Instance.IniziaRegistrazionePartita();
    }

    private void Update()
    {
        if (!partitaIniziata) return;

        tempoPartita += Time.deltaTime;

        // Una mossa che finisce nella morte non fa avanzare il checkpoint.
        if (giocatore.isMorto)
        {
            StartCoroutine(MorteCoroutine());
            return;
        }

        // Un piolo superato dal centro delle mani diventa il checkpoint.
        foreach (Piolo piolo in pioli)
        {
            if (piolo.transform.position.y > checkpointAttuale.transform.position.y && giocatore.posizioneAttuale.y >= piolo.transform.position.y)
            {
                checkpointAttuale = piolo;
                posizioneSpawnMani = piolo.transform.position;
            }
        }

        // Il piolo di un evento superato dal centro delle mani mostra, una volta sola, il passo del tutorial che l'evento nomina.
        foreach (EventoLivelloRuntime evento in eventiPiolo)
        {
            if (!evento.isConsumato && giocatore.posizioneAttuale.y >= pioli[evento.piolo].transform.position.y)
            {
                evento.isConsumato = true;
                tutorial.Appari(Resources.Load<DatiTutorial>("Tutorial/" + evento.nomeEvento));
            }
        }

        // L'arcade non ha cima: prima che il giocatore ci arrivi si aggiunge il blocco successivo.
        if (Controller.Instance.modalita == Modalita.Arcade && giocatore.posizioneAttuale.y >= pioli[pioli.Length - pioliPrimaDelBloccoSuccessivo].transform.position.y) AggiungiBloccoArcade();

        if (giocatore.posizioneAttuale.y >= pioli[pioli.Length - 1].transform.position.y)
        {
            if (Controller.Instance.modalita == Modalita.Race) FineRace(); else Vittoria();
        }
    }

    private IEnumerator MorteCoroutine()
    {
        partitaIniziata = false;

        morti++;
        if (Controller.Instance.modalita.IsStory()) Controller.Instance.AumentaMortiProgressoLivello(livello);

        giocatore.controllerCamera.Muori();

        yield return new WaitForSeconds(tempoPrimaDiRinascere);

        // In arcade la morte chiude la partita: si rinasce solo dopo la pubblicità premio della schermata finale.
        if (Controller.Instance.modalita == Modalita.Arcade)
        {
            FineArcade();
            yield return new WaitUntil(() => arcadeRinasci);
            arcadeRinasci = false;
            menuPostArcade.gameObject.SetActive(false);
            interfaccia.bloccoPostGioco.SetActive(false);
            interfaccia.bloccoGioco.SetActive(true);
        }

        giocatore.Rinasci();
        giocatore.controllerCamera.Rinasci();

        timerCooldown.IniziaCooldown();
    }

    public void Vittoria()
    {
        partitaIniziata = false;

        giocatore.CompletaCombo(true, true, true);
        giocatore.Vittoria();

        int stelle = TrovaStelleStory();
        passaAStoryProssimoLivello = stelle > 0;
        livelloNuovo = !Controller.Instance.salvataggio.listaProgressoLivelli[idLivello].isDone;

        Controller.Instance.SalvaProgressoLivello(livello, stelle);
        Controller.Instance.AggiungiTempoDiGioco(tempoPartita, Modalita.Story);

        interfaccia.bloccoGioco.SetActive(false);
        interfaccia.bloccoPostGioco.SetActive(true);
        menuPostStory.gameObject.SetActive(true);
    }

    /// <summary>
    /// Tre stelle senza morti, due con una o due morti, una con più morti; nessuna se il livello non è finito.
    /// </summary>
    public int TrovaStelleStory()
    {
        if (!giocatore.vinto) return 0;

        if (morti == 0) return 3;
        if (morti <= 2) return 2;
        return 1;
    }

    public void CambiaColoreBatteria(Color colore)
    {
        batteria.material.SetColor("_Color", colore);
    }

    public void OrologioScomparireESpostarSulGiocatore()
    {
        orologio.orologio.SetActive(false);
        orologio.transform.position = giocatore.posizioneAttuale;
    }

    public void OrologioTornareSulGiocatore()
    {
        orologio.orologio.SetActive(true);
    }
}
