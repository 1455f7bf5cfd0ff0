using System.Collections.Generic;
#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;

public class EditorLivelli : MonoBehaviour {


    [HeaderStackable]
    [SerializeField]
    private bool inspector_header_12;
    [Tooltip("{0}=nome livello")] public string percorsoSalvataggio;

    public Color coloreCursore;

    [Tooltip("La distanza dalle telecamere.")] public float distanzaOggettiTunnel;

    [LineHorizontalStackable]
    [SerializeField]
    private bool inspector_lineaOrizzontale_14;
    [Space(10)]
    [HeaderStackable]
    [SerializeField]
    private bool inspector_header_4;
    [OnValueChanged("CambiaAmbientazioneEditor")] public AssetAmbientazione ambientazione;
    [Header("Oggetti")]
    public Material materialeCielo;
    public Material materialeUber;
    public Transform containerOggettiVolanti;
    public Transform containerOggettiAllaBase;
    public Transform containerOggettiAncoratiAlGiocatore;
    public Transform containerOggettiPermanenti;
    public Transform[] containerOggettiTunnel;
    OggettoVolante[] oggettiVolanti;
    [ButtonInspector(nameof(CaricaTuttiAssetAmbientazione))]
    [SerializeField]
    private bool inspector_bottone_24;
    [LineHorizontalStackable]
    [SerializeField]
    private bool inspector_lineaOrizzontale_210;
    [Space(10)]
    [HeaderStackable]
    [SerializeField]
    private bool inspector_header44;

    public DatiMosseConsentite mosseConsentite;
    [Tooltip("Quanto la telecamera può allontanarsi dai bordi del livello")]
    public Vector2 dimensioneMinimaCamera, dimensioneMassimaCamera;

    [OnValueChanged("SetNumeroPioli")]
    [RangeStackable(0, 500)]
    public int numeroPioli;
    [Colorato]
    [OnValueChanged("CursoreMosso")]
    [RangeStackable(0, 500)]
    public int cursore;
    [OnValueChanged(nameof(SelezionaPiolo))]
    [RangeStackable(10f, 50f)]
    public float zoomCursore;
    [Space(10)]
    [ButtonInspector(nameof(Indietreggia))]
    [SerializeField]
    private bool inspector_bottone_10;
    [ButtonInspector(nameof(Avanza))]
    [SerializeField]
    private bool inspector_bottone_14;
    [ButtonInspector(nameof(CentraVisualeSulCursore))]
    [SerializeField]
    private bool inspector_bottone_16;
    [Space(10)]
    [HeaderStackable]
    [SerializeField]
    private bool inspector_header_13;
    [SerializeField]
    public DatiPiolo datiPioloDaCreare;
    [ButtonInspector(nameof(CreaPioloManualmente))]
    [SerializeField]
    private bool inspector_bottone_15;
    [Space(10)]
    [ButtonInspector(nameof(SelezionaPiolo))]
    [SerializeField]
    private bool inspector_bottone_11;
    [ButtonInspector(nameof(CancellaPrecedente))]
    [SerializeField]
    private bool inspector_bottone_12;
    [Space(10)]
    [EnableIf("IsPioloSelezionato", true)]
    [NoLabel]
    [SerializeReference]
    Piolo pioloSelezionato;
    [EnableIf("IsPioloSelezionato", false)]
    [ButtonInspector(nameof(CancellaPioloSelezionato))]
    [SerializeField]
    private bool inspector_bottone_123;
    [Space(10)]
    [ButtonInspector(nameof(CalcolaPunteggioMassimo))]
    [SerializeField]
    private bool inspector_bottone_22;
    [Space(10)]
    [ButtonInspector(nameof(BottoneCancellaLivello))]
    [SerializeField]
    private bool inspector_bottone_215;
    [LineHorizontalStackable]
    [SerializeField]
    private bool inspector_lineaOrizzontale_30;
    [Space(10)]
    [HeaderStackable]
    [SerializeField]
    private bool inspector_header43e4;
    public DescrizioneBlocco bloccoDaGenerare;
    [ButtonInspector(nameof(ResettaNumeroPioliDaGenerare))]
    [SerializeField]
    private bool inspector_bottone_155;
    [ButtonInspector(nameof(BottoneGeneraLivelloCasuale))]
    [SerializeField]
    private bool inspector_bottone_1215;
    [Space(10)]
    [ButtonInspector(nameof(CreaLivello))]
    [SerializeField]
    private bool inspector_bottone_2125;
    [LineHorizontalStackable]
    [SerializeField]
    private bool inspector_lineaOrizzontale_230;
    [Space(10)]
    [HeaderStackable]
    [SerializeField]
    private bool inspector_header432e4;
    [Header("Livello")]
    public string nomeLivello;
    [ButtonInspector(nameof(BottoneSalvaLivello))]
    [SerializeField]
    private bool inspector_bottone_17;
    [LineHorizontalStackable]
    [SerializeField]
    private bool inspector_lineaOrizzontale_35;

    [Header("Nomi")]
    public Livello livelloDaCaricare;

    [ButtonInspector(nameof(BottoneCaricaLivello))]
    [SerializeField]
    private bool inspector_bottone_111;
    [Space(10)]
    [HeaderStackable]
    [SerializeField]
    private bool inspector_header_44;
    public ControllerLivello controllerLivello;
    public Transform containerLivello;
    public Transform containerPioli;
    public Transform asteLaterali;
    public Transform traguardo;
    [Header("Prefab"), Reordable]
    public GameObject[] prefabPioli;
    [LineHorizontalStackable(2, 10, EColor.Orange)]
    [SerializeField]
    private bool inspector_lineaOrizzontale_20;
    AssetAmbientazione[] _listaAssetAmbientazioni;
    GameObject ultimoPioloCreato;
    Vector3 posizioneCursore;
    public AssetAmbientazione[] listaAssetAmbientazioni { get { return _listaAssetAmbientazioni; } }

    bool IsPioloSelezionato() { if(pioloSelezionato == null) { return false; } return true; }

    #region Livello e cielo



    public void CaricaTuttiAssetAmbientazione() {
        List<AssetAmbientazione> nuovaLista = new List<AssetAmbientazione>();
#if UNITY_EDITOR
        string[] percorsi = AssetDatabase.FindAssets("t:" + typeof(AssetAmbientazione).Name);
        foreach(string percorso in percorsi) {
            string path = AssetDatabase.GUIDToAssetPath(percorso);
            AssetAmbientazione ambientazione = AssetDatabase.LoadAssetAtPath<AssetAmbientazione>(path);
            if(ambientazione == null) {
                Debug.LogError(path + " non è un AssetAmbientazione.");
                continue;
            }
            Debug.Log(path + " caricato.");
            nuovaLista.Add(ambientazione);
        }
#endif
        _listaAssetAmbientazioni = nuovaLista.ToArray();
    }
    private void SetNumeroPioli(int numero) {
        numeroPioli = numero;
        AggiornaNumeroPioli();
    }
    private void AggiornaNumeroPioli() {
        cursore = 0;
        ImpostaAsteLaterali();
        ImpostaTraguardo();
    }

    /// <summary>
    /// Le due aste ai lati della scala, dal primo piolo fino al traguardo.
    /// </summary>
    private void ImpostaAsteLaterali() {
        asteLaterali.DestroyChildren();
        Vector3 basso = ControllerLivello.GetPosizionePiolo(0, controllerLivello.altezzaVeraBase);
        Vector3 alto = ControllerLivello.GetPosizionePiolo(numeroPioli, controllerLivello.altezzaVeraBase);
        for(int i = -1; i <= 1; i += 2) {
            Transform asta = new GameObject(i < 0 ? "AstaSinistra" : "AstaDestra").transform;
            asta.SetParent(asteLaterali);
            asta.position = (basso + alto) / 2f + (Vector3.right * i * Costanti.distanzaPioliX / 2f);
            asta.localScale = new Vector3(1f, alto.y - basso.y, 1f);
        }
    }
    private void ImpostaTraguardo() {
        traguardo.transform.position = ControllerLivello.GetPosizionePiolo(numeroPioli, controllerLivello.altezzaVeraBase);
    }

    public void ImpostaAmbientazione(float durataTransizione = 0f) {
        if(ambientazione == null) {
            Debug.LogError("Non hai impostato nessuna ambientazione");
            return;
        }
        ImpostaTintaUber(durataTransizione);
        ImpostaColoriCielo(durataTransizione);
        ImpostaOggettiVolanti();
        ImpostaOggettiTunnel();
        ImpostaOggettiBase();
        ImpostaOggettiAncoratiAlGiocatore();
        ImpostaOggettiPermanenti();
    }

    public void ImpostaOggettiVolanti() {
        containerOggettiVolanti.DestroyChildren();
        oggettiVolanti = new OggettoVolante[0];
        if(ambientazione.oggettiVolanti == null || ambientazione.oggettiVolanti.Length <= 0)
            return;
        oggettiVolanti = new OggettoVolante[ambientazione.oggettiVolanti.Length];
        for(int i = 0; i < oggettiVolanti.Length; i++) {
            oggettiVolanti[i] = Instantiate(ambientazione.oggettiVolanti[i], containerOggettiVolanti).GetComponent<OggettoVolante>();
        }
    }
    public void ImpostaOggettiTunnel() {
        for(int i = 0; i < containerOggettiTunnel.Length; i++) {
            containerOggettiTunnel[i].transform.DestroyChildren();
        }
        if(ambientazione.oggettiTunnel == null)
            return;
        for(int i = 0; i < containerOggettiTunnel.Length; i++) {
            Transform trasformata = Instantiate(ambientazione.oggettiTunnel).transform;
            trasformata.SetParent(containerOggettiTunnel[i]);
            trasformata.localPosition = new Vector3(0, +distanzaOggettiTunnel, i % 2 == 0 ? UnityEngine.Random.Range(5, 15) : UnityEngine.Random.Range(-15, -5));
        }
    }
    public void ImpostaOggettiBase() {
        containerOggettiAllaBase.DestroyChildren();
        if(ambientazione.oggettiAllaBase == null)
            return;
        Transform trasformata = Instantiate(ambientazione.oggettiAllaBase).transform;
        trasformata.SetParent(containerOggettiAllaBase);
        trasformata.localPosition = new Vector3(0, 0, containerOggettiAllaBase.position.z);
    }
    public void ImpostaOggettiAncoratiAlGiocatore() {
        containerOggettiAncoratiAlGiocatore.DestroyChildren();
        if(ambientazione.oggettiAncoratiAlGiocatore == null)
            return;
        Transform trasformata = Instantiate(ambientazione.oggettiAncoratiAlGiocatore).transform;
        trasformata.SetParent(containerOggettiAncoratiAlGiocatore);
        trasformata.localPosition = Vector3.zero;
    }
    public void ImpostaOggettiPermanenti() {
        containerOggettiPermanenti.DestroyChildren();
        if(ambientazione.oggettiPermanenti == null)
            return;
        Transform trasformata = Instantiate(ambientazione.oggettiPermanenti).transform;
        trasformata.SetParent(containerOggettiPermanenti);
        trasformata.localPosition = Vector3.zero;
    }
    public void ImpostaTintaUber(float durataTransizione = 0f) {
        bool combaciaInizio = ambientazione.tintaUberMaterial == materialeUber.GetColor("_Tint");
        if(combaciaInizio)
            return;
        float durataCambio = durataTransizione;
        int MAX_CICLI = 10;
        float durataCiclo = durataCambio / MAX_CICLI;
        Color inizio = materialeUber.GetColor("_Tint");
        Color fine = ambientazione.tintaUberMaterial;
        for(int i = 0; i <= MAX_CICLI; i++) {
            StartCoroutine(Aspetta(() => {
                materialeUber.SetColor("_Tint", inizio);
                inizio += (fine - inizio) / MAX_CICLI;
            }, durataCiclo * i
            ));
        }
        StartCoroutine(Aspetta(() => { materialeUber.SetColor("_Tint", fine); }, durataCiclo * MAX_CICLI));
    }
    public void ImpostaColoriCielo(float durataTransizione = 0f) {
        bool combaciaInizio = materialeCielo.GetColor("_ColoreEstremita") == ambientazione.coloreCielo.coloreInAlto;
        bool combaciaFine = materialeCielo.GetColor("_ColoreCentro") == ambientazione.coloreCielo.coloreInBasso;
        if(combaciaInizio && combaciaFine)
            return;
        float durataCambio = durataTransizione;
        int MAX_CICLI = 10;
        float durataCiclo = durataCambio / MAX_CICLI;
        Color coloreEstremitaInizio = materialeCielo.GetColor("_ColoreEstremita");
        Color coloreEstremitaFine = ambientazione.coloreCielo.coloreInAlto;
        Color coloreCentroInizio = materialeCielo.GetColor("_ColoreCentro");
        Color coloreCentroFine = ambientazione.coloreCielo.coloreInBasso;
        for(int i = 0; i <= MAX_CICLI; i++) {
            StartCoroutine(Aspetta(() => {
                if(!combaciaInizio) {
                    materialeCielo.SetColor("_ColoreEstremita", coloreEstremitaInizio);
                    coloreEstremitaInizio += (coloreEstremitaFine - coloreEstremitaInizio) / MAX_CICLI;
                }
                if(!combaciaFine) {
                    materialeCielo.SetColor("_ColoreCentro", coloreCentroInizio);
                    coloreCentroInizio += (coloreCentroFine - coloreCentroInizio) / MAX_CICLI;
                }
            }, durataCiclo * i
            ));
        }
        StartCoroutine(Aspetta(() => { materialeCielo.SetColor("_ColoreEstremita", coloreEstremitaFine); materialeCielo.SetColor("_ColoreCentro", coloreCentroFine); }, durataCiclo * MAX_CICLI));
    }
    /// <summary>
    /// Esegue l'azione dopo i secondi dati, per i passi delle transizioni di colore.
    /// </summary>
    private System.Collections.IEnumerator Aspetta(System.Action azione, float secondi) {
        yield return new WaitForSeconds(secondi);
        azione();
    }
    #endregion
    #region Piolo

    private Vector3 GetPosizioneCursore() {
        return ControllerLivello.GetPosizionePiolo(cursore, controllerLivello.altezzaVeraBase);
    }

    public void Avanza() { MuoviCursore(1); }
    public void Indietreggia() { MuoviCursore(-1); }

    public void PosizionaCursore(int posizione) {
        cursore = posizione;
        if(cursore > numeroPioli) {
            cursore = numeroPioli;
        } else if(cursore < 0) {
            cursore = 0;
        }
    }
    public void MuoviCursore(int posizioni) {
        if(numeroPioli < 0) {
            cursore = 0;
            return;
        }
        cursore = cursore + posizioni;
        if(cursore > numeroPioli) {
            cursore = numeroPioli;
        } else if(cursore < 0) {
            cursore = 0;
        }
    }
    public void CursoreMosso() {
        PosizionaCursore(cursore);
    }

    public void CancellaPioloSelezionato() {
        if(pioloSelezionato == null) {
            Debug.LogError("Non hai nessun piolo selezionato.");
            return;
        }
        Transform trasformata = pioloSelezionato.transform;
        MuoviCursoreCancellandoTuttoSulCammino(IndicePiolo(pioloSelezionato) + 1);
        if(trasformata != null)
            DestroyImmediate(trasformata.transform.gameObject);
        ContaPioli();
    }
    public void SelezionaPiolo() {
        Piolo pioloDellaPosizione = PrendiPiolo(cursore);
        if(pioloDellaPosizione == null) {
            pioloSelezionato = null;
            return;
        }
        pioloSelezionato = pioloDellaPosizione.GetComponent<Piolo>();
    }
    public void CreaPioloManualmente() {
        CreaPiolo(true);
    }
    public void CreaPiolo(bool creatoDallInspector = false) {
        if(pioloSelezionato == null) {
            EditorLivelliGenerazione.Piattaforme.CreaPiolo(this, cursore, datiPioloDaCreare);
            ContaPioli();
            ControllaPiolo();
            return;
        }
        DatiPiolo datiSelezionato = pioloSelezionato.dati;
        if(datiPioloDaCreare != null && datiSelezionato.tipo != datiPioloDaCreare.tipo) {
            EditorLivelliGenerazione.Piattaforme.CreaPiolo(this, cursore, datiPioloDaCreare);
            ContaPioli();
            ControllaPiolo();
            return;
        }
        DatiPiolo nuoviDatiPiolo = datiPioloDaCreare;
        int posizione = IndicePiolo(pioloSelezionato) + 1;
        Transform trasformata = pioloSelezionato.transform;
        DestroyImmediate(trasformata.transform.gameObject);
        EditorLivelliGenerazione.Piattaforme.CreaPiolo(this, cursore, nuoviDatiPiolo);
        PosizionaCursore(posizione);

        ContaPioli();
        ControllaPiolo();
    }
    private void MuoviCursoreCancellandoTuttoSulCammino(int coordinataDaRaggiungere) {
        int da = coordinataDaRaggiungere - 1;
        int a = coordinataDaRaggiungere - 1;
        for(int i = da; i >= a; i--) {
            if(i < 0 || i >= numeroPioli)
                continue;
            Piolo piolo = PrendiPiolo(i);
            if(piolo != null)
                DestroyImmediate(piolo.gameObject);
        }
        cursore = a;
    }
    public void CancellaPrecedente() { MuoviCursoreCancellandoTuttoSulCammino(cursore); }

    public Piolo PrendiPiolo(float coordinata) {
        for(int i = 0; i < numeroPioli; i++) {
            if(i >= containerPioli.childCount) {
                return null;
            }
            Transform t = containerPioli.GetChild(i);
            if(t == null || t.GetComponent<Piolo>() == null) {
                continue;
            }
            Piolo p = t.GetComponent<Piolo>();
            if(p.dati == null) {
                Debug.LogError("dati null " + p.transform.GetSiblingIndex(), p.gameObject);
            }
            if(IndicePiolo(p) == coordinata) {
                return p;
            }
        }
        return null;
    }
    /// <summary>
    /// La posizione del piolo nella mappa del livello, dalla sua altezza sulla scala.
    /// </summary>
    public int IndicePiolo(Piolo piolo) {
        return Mathf.RoundToInt((piolo.transform.position.y - controllerLivello.altezzaVeraBase) / Costanti.distanzaPioliY);
    }
    #endregion
    #region Blocco
    public void CancellaBloccoLivello(BloccoLivello blocco) {
        int da = blocco.indiceFinale;
        int fino = blocco.indiceIniziale;
        int daPosizionare = fino - da;
        daPosizionare = Mathf.Abs(daPosizionare);
        for(int i = daPosizionare; i >= 0; i--) {
            int posizione = blocco.indiceFinale - i;
            GameObject go = PrendiPiolo(posizione)?.gameObject;
            if(go != null)
                DestroyImmediate(go);
        }
    }
    public BloccoLivello GeneraBloccoLivello(int posizioneIniziale) {
        return GeneraLivelloCasuale(posizioneIniziale);
    }
    /// <summary>
    /// Ricalcola i pioli del blocco da generare e li mette tra quelli da creare.
    /// </summary>
    private void ResettaNumeroPioliDaGenerare() {
        bloccoDaGenerare.CalcolaNumeroPioli();
        EditorLivelliGenerazione.Piattaforme.pioliDaCreare = EditorLivelliGenerazione.Piattaforme.PrendiPioliDaCreare(bloccoDaGenerare);
    }
    #endregion
    #region Livello
    private void BottoneGeneraLivelloCasuale() { GeneraLivelloCasuale(); }
    public BloccoLivello GeneraLivelloCasuale(int posizioneIniziale = 0) {
        if(EditorLivelliGenerazione.Piattaforme.pioliDaCreare == null || EditorLivelliGenerazione.Piattaforme.pioliDaCreare.Length <= 0) {
            Debug.LogError("Nessun piolo da creare.");
            return null;
        }
        DatiPiolo[] mappa = new DatiPiolo[numeroPioli - posizioneIniziale];
        List<PosizioneMappa> listaMappaRimanente = new List<PosizioneMappa>();
        int pioliDaCreare = EditorLivelliGenerazione.Piattaforme.pioliDaCreare.Length;
        for(int i = 0; i < pioliDaCreare; i++) {
            int posizioneCasuale = UnityEngine.Random.Range(0, mappa.Length);
            while(mappa[posizioneCasuale] != null) {
                posizioneCasuale = UnityEngine.Random.Range(0, mappa.Length);
            }
            mappa[posizioneCasuale] = EditorLivelliGenerazione.Piattaforme.pioliDaCreare[i];
            listaMappaRimanente.Add(new PosizioneMappa() { datiPiolo = mappa[posizioneCasuale], posizione = posizioneCasuale });
        }
        // Svuota la vecchia mappa.
        containerPioli.DestroyChildren();
        asteLaterali.DestroyChildren();
        traguardo.DestroyChildren();
        // Crea i pioli nell'ordine della mappa.
        listaMappaRimanente.Sort((x, y) => x.posizione.CompareTo(y.posizione));
        foreach(PosizioneMappa posizioneMappa in listaMappaRimanente) {
            EditorLivelliGenerazione.Piattaforme.CreaPiolo(this, posizioneIniziale + posizioneMappa.posizione, posizioneMappa.datiPiolo);
        }
        ContaPioli();
        ControllaPiolo();
        return new BloccoLivello() { indiceIniziale = posizioneIniziale, indiceFinale = posizioneIniziale + mappa.Length - 1 };
    }
    public void BottoneSalvaLivello() { SalvaLivello(); }
    public void SalvaLivello() {
#if UNITY_EDITOR
        Livello nuovoLivello = SerializzaLivello();
        nuovoLivello.SalvaLivello(percorsoSalvataggio + nuovoLivello.name + ".json");
        AssetDatabase.Refresh();
#endif
    }
    public void BottoneCaricaLivello() { CaricaLivello(); }
    public void CaricaLivello() {
        Livello nuovoLivello = livelloDaCaricare.CaricaLivello(percorsoSalvataggio + livelloDaCaricare.name + ".json");
        EditorLivelliGenerazione.Piattaforme.CreaMappa(this, nuovoLivello);
#if UNITY_EDITOR
        AssetDatabase.Refresh();
#endif
    }
    public Livello SerializzaLivello() {
        Livello nuovoLivello = ScriptableObject.CreateInstance<Livello>();
        nuovoLivello.name = nomeLivello;
        nuovoLivello.ambientazione = ambientazione.ambientazione;
        nuovoLivello.mosseConsentite = mosseConsentite;
        nuovoLivello.mappa = EditorLivelliGenerazione.Piattaforme.PrendiMappa(this);
        return nuovoLivello;
    }
    private void CambiaAmbientazioneEditor() { CambiaAmbientazione(); }
    public void CambiaAmbientazione(float durataTransizione = 0f) {
        if(ambientazione == null) {
            Debug.Log("Non hai impostato nessuna ambientazione");
            return;
        }
        Ambientazione ambientazioneEnum = ambientazione.ambientazione;
        CambiaAmbientazione(ambientazioneEnum, durataTransizione);
    }
    public void CambiaAmbientazione(Ambientazione ambientazione, float durataTransizione = 0f) {
        this.ambientazione = PrendiAssetAmbientazione(ambientazione);
        ImpostaAmbientazione(durataTransizione);
    }
    public void CambiaDescrizioneBloccoDaGenerare(DescrizioneBlocco descrizioneBlocco) {
        bloccoDaGenerare = descrizioneBlocco;
        ResettaNumeroPioliDaGenerare();
    }
    public AssetAmbientazione PrendiAssetAmbientazione(Ambientazione ambientazione) {
        for(int i = 0; i < listaAssetAmbientazioni.Length; i++) {
            if(listaAssetAmbientazioni[i].ambientazione == ambientazione)
                return listaAssetAmbientazioni[i];
        }
        return default;
    }

    public void BottoneCancellaLivello() { CancellaLivello(); }
    public void CancellaLivello() {
        Livello vecchioLivello = ScriptableObject.CreateInstance<Livello>();
        vecchioLivello.CancellaLivello(percorsoSalvataggio + livelloDaCaricare.name + ".json");
#if UNITY_EDITOR
        AssetDatabase.Refresh();
#endif
    }
    /// <summary>
    /// Writes the maximum score of the rungs in the editor into the file of the level named (the loaded level's by default).
    /// </summary>
    public void CalcolaPunteggioMassimo(string nomeFile = null) {
        bool modalitaRaceStretta = false;
        float totalePunteggio = EditorLivelliGenerazione.Piattaforme.GetPunteggioMassimoPioli(controllerLivello, this, 0);
        Livello vecchioLivello = SerializzaLivello();
        vecchioLivello.CambiaPunteggioMassimo(percorsoSalvataggio + (nomeFile ?? livelloDaCaricare.name) + ".json", modalitaRaceStretta, totalePunteggio);
#if UNITY_EDITOR
        AssetDatabase.Refresh();
#endif
    }
    public void CreaLivello(int posizioneIniziale = 0) {
        GeneraLivelloCasuale(posizioneIniziale);
        SalvaLivello();
        CalcolaPunteggioMassimo(nomeLivello);
    }

    public void ContaPioli() {
        Piolo[] pioliLivello = FindObjectsByType<Piolo>(FindObjectsInactive.Exclude, FindObjectsSortMode.None);
        int pioliTeletrasporto = System.Array.FindAll(pioliLivello, p => p.IsTeletrasporto()).Length;
        int pioliSalterino = System.Array.FindAll(pioliLivello, p => p.IsSalterino()).Length;
        int pioliPropulsore = System.Array.FindAll(pioliLivello, p => p.IsRazzo()).Length;
        int pioliGravita = System.Array.FindAll(pioliLivello, p => p.dati.tipo == TipoPiolo.JselfFlessibile).Length;
        int pioliTrastullo = pioliLivello.Length - pioliTeletrasporto - pioliSalterino - pioliPropulsore - pioliGravita;
        Debug.Log("[" + pioliTrastullo + "] Piolo Trastullo\n"
            + "[" + pioliTeletrasporto + "] Piolo Teletrasporto\n"
            + "[" + pioliSalterino + "] Piolo Salterino\n"
            + "[" + pioliPropulsore + "] Piolo Propulsore\n"
            + "[" + pioliGravita + "] Piolo Gravita");
    }
    public void ControllaPiolo() {
        bool controllato = true;
        Piolo[] pioli = FindObjectsByType<Piolo>(FindObjectsInactive.Exclude, FindObjectsSortMode.None);
        if(pioli.Length > 0) {
            float altezzaBase = controllerLivello.altezzaBase;
            foreach(var piolo in pioli) {
                float altezzaPiano = ControllerLivello.GetAltezzaPiano(piolo.transform.position.x) + IndicePiolo(piolo) * Costanti.distanzaPioliY;
                bool apposto = altezzaBase.IsUgualeApprossivamente(piolo.transform.position.y - altezzaPiano, 0.01f);
                if(!apposto) {
                    Debug.LogError(piolo.name + " non al posto giusto " + altezzaBase + " != " + (piolo.transform.position.y - altezzaPiano), piolo.gameObject);
                }
                controllato &= apposto;
            }
        }
        if(controllato)
            Debug.Log("Livello instradabile? [SI]");
        else
            Debug.LogError("Livello instradabile? [NO]");
    }
    #endregion
    #region UI
    public void CentraVisualeSulCursore() {
        FocusPosition(GetPosizioneCursore(), zoomCursore);
    }
    #region Controlli
    public void FocusPosition(Vector3 posizione, float zoom) {
#if UNITY_EDITOR
        Camera cameraDaSpostare = GetComponentInChildren<Camera>();
        if(cameraDaSpostare == null) {
            cameraDaSpostare = Camera.main;
        }
        cameraDaSpostare.orthographicSize = zoom;
        Vector3 posizioneX = new Vector3(posizione.x - 14, cameraDaSpostare.transform.position.y, cameraDaSpostare.transform.position.z);
        cameraDaSpostare.transform.position = posizioneX;
#endif
        LimitaPosizione();
    }
    public void LimitaPosizione() {
        Camera cameraDaSpostare = GetComponentInChildren<Camera>();
        if(cameraDaSpostare == null) {
            cameraDaSpostare = Camera.main;
        }
        float dimensioneAlt = cameraDaSpostare.orthographicSize - dimensioneMinimaCamera.y;
        if(cameraDaSpostare.transform.position.y >= (0 - dimensioneAlt)) {
            Vector3 newPos = new Vector3(cameraDaSpostare.transform.position.x, (0 - dimensioneAlt), cameraDaSpostare.transform.position.z);
            cameraDaSpostare.transform.position = newPos;
        }
        if(cameraDaSpostare.transform.position.y <= (0 - (cameraDaSpostare.orthographicSize - dimensioneMassimaCamera.y))) {
            Vector3 newPos = new Vector3(cameraDaSpostare.transform.position.x, (0 - (cameraDaSpostare.orthographicSize - dimensioneMassimaCamera.y)), cameraDaSpostare.transform.position.z);
            cameraDaSpostare.transform.position = newPos;
        }
        float dimensioneAsse = (cameraDaSpostare.orthographicSize * 2f) * cameraDaSpostare.aspect;
        float dimensioneAx = dimensioneAsse - dimensioneMinimaCamera.x;
        if(cameraDaSpostare.transform.position.x <= -dimensioneAx) {
            Vector3 newPos = new Vector3(-dimensioneAx, cameraDaSpostare.transform.position.y, cameraDaSpostare.transform.position.z);
            cameraDaSpostare.transform.position = newPos;
        }
        if(cameraDaSpostare.transform.position.x >= (dimensioneAsse * 3) + (cameraDaSpostare.orthographicSize - dimensioneMassimaCamera.x)) {
            Vector3 newPos = new Vector3((dimensioneAsse * 3) + (cameraDaSpostare.orthographicSize - dimensioneMassimaCamera.x), cameraDaSpostare.transform.position.y, cameraDaSpostare.transform.position.z);
            cameraDaSpostare.transform.position = newPos;
        }
    }
    #endregion
    #endregion

    private class PosizioneMappa {
        public DatiPiolo datiPiolo;
        public int posizione;
    }
}
