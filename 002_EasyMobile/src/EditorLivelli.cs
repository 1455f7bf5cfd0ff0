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
    [ButtonInspector]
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
    [ButtonInspector]
    [SerializeField]
    private bool inspector_bottone_10;
    [ButtonInspector]
    [SerializeField]
    private bool inspector_bottone_14;
    [ButtonInspector]
    [SerializeField]
    private bool inspector_bottone_16;
    [Space(10)]
    [HeaderStackable]
    [SerializeField]
    private bool inspector_header_13;
    [SerializeField]
    public DatiPiolo datiPioloDaCreare;
    [ButtonInspector]
    [SerializeField]
    private bool inspector_bottone_15;
    [Space(10)]
    [ButtonInspector]
    [SerializeField]
    private bool inspector_bottone_11;
    [ButtonInspector]
    [SerializeField]
    private bool inspector_bottone_12;
    [Space(10)]
    [EnableIf("IsPioloSelezionato", true)]
    [NoLabel]
    [SerializeReference]
    Piolo pioloSelezionato;
    [EnableIf("IsPioloSelezionato", false)]
    [ButtonInspector]
    [SerializeField]
    private bool inspector_bottone_123;
    [Space(10)]
    [ButtonInspector]
    [SerializeField]
    private bool inspector_bottone_22;
    [Space(10)]
    [ButtonInspector]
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
    [ButtonInspector]
    [SerializeField]
    private bool inspector_bottone_155;
    [ButtonInspector]
    [SerializeField]
    private bool inspector_bottone_1215;
    [Space(10)]
    [ButtonInspector]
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
    [ButtonInspector]
    [SerializeField]
    private bool inspector_bottone_17;
    [LineHorizontalStackable]
    [SerializeField]
    private bool inspector_lineaOrizzontale_35;

    [Header("Nomi")]
    public Livello livelloDaCaricare;

    [ButtonInspector]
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
        mosseConsentite.AdattaNumeroPioli(numeroPioli + 1);
        ImpostaAsteLaterali();
        ImpostaTraguardo();
    }

    private void ImpostaAsteLaterali() {
    }
    private void ImpostaTraguardo() {
        traguardo.transform.position = Vector3.zero + (Vector3.left * numeroPioli);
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
        if(ambientazione.prefabOggettiVolanti.Length <= 0)
            return;
        oggettiVolanti = new OggettoVolante[ambientazione.numeroOggettiVolanti];
        for(int i = 0; i < oggettiVolanti.Length; i++) {
            oggettiVolanti[i] = ambientazione.PrendiOggettoVolante(containerOggettiVolanti, cursore);
        }
    }
    public void ImpostaOggettiTunnel() {
        for(int i = 0; i < containerOggettiTunnel.Length; i++) {
            containerOggettiTunnel[i].transform.DestroyChildren();
        }
        if(ambientazione.prefabOggettiTunnel.Length <= 0)
            return;
        for(int i = 0; i < containerOggettiTunnel.Length; i++) {
            for(int j = 0; j < ambientazione.numeroOggettiTunnel; j++) {
                int indice = UnityEngine.Random.Range(0, ambientazione.prefabOggettiTunnel.Length);
                Transform trasformata = Instantiate(ambientazione.prefabOggettiTunnel[indice]).transform;
                trasformata.SetParent(containerOggettiTunnel[i]);
                trasformata.localPosition = new Vector3(UnityEngine.Random.Range(-ambientazione.intervalloOggettiTunnel.x, +ambientazione.intervalloOggettiTunnel.x), +distanzaOggettiTunnel, i % 2 == 0 ? UnityEngine.Random.Range(5, 15) : UnityEngine.Random.Range(-15, -5));
            }
        }
    }
    public void ImpostaOggettiBase() {
        containerOggettiAllaBase.DestroyChildren();
        if(ambientazione.prefabOggettiAllaBase.Length <= 0)
            return;
        int indice = UnityEngine.Random.Range(0, ambientazione.prefabOggettiAllaBase.Length);
        Transform trasformata = Instantiate(ambientazione.prefabOggettiAllaBase[indice]).transform;
        trasformata.SetParent(containerOggettiAllaBase);
        trasformata.localPosition = new Vector3(0, 0, containerOggettiAllaBase.position.z);
    }
    public void ImpostaOggettiAncoratiAlGiocatore() {
        containerOggettiAncoratiAlGiocatore.DestroyChildren();
        if(ambientazione.prefabOggettiAncoratiAlGiocatore.Length <= 0)
            return;
        for(int i = 0; i < ambientazione.prefabOggettiAncoratiAlGiocatore.Length; i++) {
            Transform trasformata = Instantiate(ambientazione.prefabOggettiAncoratiAlGiocatore[i]).transform;
            trasformata.SetParent(containerOggettiAncoratiAlGiocatore);
            trasformata.localPosition = Vector3.zero;
            trasformata.GetComponent<EditorOggettoAncoratoAlGiocatore>().ribassoCreato = -i;
        }
    }
    public void ImpostaOggettiPermanenti() {
        containerOggettiPermanenti.DestroyChildren();
        if(ambientazione.prefabOggettiPermanenti.Length <= 0)
            return;
        for(int i = 0; i < ambientazione.prefabOggettiPermanenti.Length; i++) {
            Transform trasformata = Instantiate(ambientazione.prefabOggettiPermanenti[i]).transform;
            trasformata.SetParent(containerOggettiPermanenti);
            trasformata.localPosition = Vector3.zero;
            trasformata.GetComponent<EditorOggettoAncoratoAlGiocatore>().ribassoCreato = -i;
        }
    }
    public void ImpostaTintaUber(float durataTransizione = 0f) {
        bool combaciaInizio = ambientazione.ContrstoUber == materialeUber.GetFloat("_TintContrast");
        bool combaciaFine = ambientazione.contrastoUberFine == materialeUber.GetFloat("_TintContrastEnd");
        if(combaciaInizio && combaciaFine)
            return;
        float durataCambio = durataTransizione;
        int MAX_CICLI = 10;
        float durataCiclo = durataCambio / MAX_CICLI;
        float inizio = materialeUber.GetFloat("_TintContrast");
        float fine = ambientazione.ContrstoUber;
        float inizio2 = materialeUber.GetFloat("_TintContrastEnd");
        float fine2 = ambientazione.contrastoUberFine;
        for(int i = 0; i <= MAX_CICLI; i++) {
            TaskManager.Wait(durataCiclo * i, () => {
                if(!combaciaInizio) {
                    materialeUber.SetFloat("_TintContrast", inizio);
                    inizio += (fine - inizio) / MAX_CICLI;
                }
                if(!combaciaFine) {
                    materialeUber.SetFloat("_TintContrastEnd", inizio2);
                    inizio2 += (fine2 - inizio2) / MAX_CICLI;
                }
            }
            );
        }
        TaskManager.Wait(durataCiclo * MAX_CICLI, () => { materialeUber.SetFloat("_TintContrast", fine); materialeUber.SetFloat("_TintContrastEnd", fine2); });
    }
    public void ImpostaColoriCielo(float durataTransizione = 0f) {
        bool combaciaInizio = materialeCielo.GetColor("_ColoreEstremita") == ambientazione.coloreEstremitaCielo;
        bool combaciaFine = materialeCielo.GetColor("_ColoreCentro") == ambientazione.coloreCentroCielo;
        if(combaciaInizio && combaciaFine)
            return;
        float durataCambio = durataTransizione;
        int MAX_CICLI = 10;
        float durataCiclo = durataCambio / MAX_CICLI;
        Color coloreEstremitaInizio = materialeCielo.GetColor("_ColoreEstremita");
        Color coloreEstremitaFine = ambientazione.coloreEstremitaCielo;
        Color coloreCentroInizio = materialeCielo.GetColor("_ColoreCentro");
        Color coloreCentroFine = ambientazione.coloreCentroCielo;
        for(int i = 0; i <= MAX_CICLI; i++) {
            TaskManager.Wait(durataCiclo * i, () => {
                if(!combaciaInizio) {
                    materialeCielo.SetColor("_ColoreEstremita", coloreEstremitaInizio);
                    coloreEstremitaInizio += (coloreEstremitaFine - coloreEstremitaInizio) / MAX_CICLI;
                }
                if(!combaciaFine) {
                    materialeCielo.SetColor("_ColoreCentro", coloreCentroInizio);
                    coloreCentroInizio += (coloreCentroFine - coloreCentroInizio) / MAX_CICLI;
                }
            }
            );
        }
        TaskManager.Wait(durataCiclo * MAX_CICLI, () => { materialeCielo.SetColor("_ColoreEstremita", coloreEstremitaFine); materialeCielo.SetColor("_ColoreCentro", coloreCentroFine); });
    }
    #endregion
    #region Piolo

    private Vector3 GetPosizioneCursore() {
        Vector3 posizione = ControllerLivello.GetPosizionePiolo(cursore, controllerLivello.altezzaVeraBase);
        return posizione;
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
        MuoviCursoreCancellandoTuttoSulCammino(trasformata.GetSiblingIndex() + 1);
        if(trasformata != null)
            DestroyImmediate(trasformata.transform.gameObject);
        ContaPioli();
    }
    public void SelezionaPiolo() {
        Piolo pioloDellaPosizione = PrendiPiolo(GetPosizioneCursore().x);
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
        DatiPiolo datiSelezionato = new DatiPiolo(pioloSelezionato);
        if(datiPioloDaCreare != null && datiSelezionato.tipoPiolo != datiPioloDaCreare.tipoPiolo) {
            EditorLivelliGenerazione.Piattaforme.CreaPiolo(this, cursore, datiPioloDaCreare);
            ContaPioli();
            ControllaPiolo();
            return;
        }
        DatiPiolo nuoviDatiPiolo = datiPioloDaCreare;
        int posizione = pioloSelezionato.pioloVisivo.index + 1;
        DescrizioneBlocco descrizione = pioloSelezionato.pioloVisivo.blocchiAssegnati[pioloSelezionato.pioloVisivo.index];
        Transform trasformata = pioloSelezionato.transform;
        DestroyImmediate(trasformata.transform.gameObject);
        nuoviDatiPiolo.bloccoLivello = new BloccoLivello(descrizione);
        EditorLivelliGenerazione.Piattaforme.CreaPiolo(this, cursore, nuoviDatiPiolo);
        PosizionaCursore(posizione);

        ContaPioli();
        ControllaPiolo();
    }
    private void MuoviCursoreCancellandoTuttoSulCammino(int coordinataDaRaggiungere) {
        int da = coordinataDaRaggiungere;
        int a = coordinataDaRaggiungere - 1;
        for(int i = da; i >= a; i--) {
            if(i < 0 || i >= containerPioli.childCount)
                continue;
            Transform piolo = containerPioli.GetChild(i);
            if(piolo != null)
                DestroyImmediate(piolo.gameObject);
        }
        cursore = a;
    }
    public void CancellaPrecedente() { MuoviCursoreCancellandoTuttoSulCammino(cursore + 1); }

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
            if(p.pioloVisivo == null) {
                Debug.LogError("pioloScript null " + p.transform.GetSiblingIndex(), p.gameObject);
            }
            if(p.pioloVisivo.blocchiAssegnati == null) {
                Debug.LogError("blocchiAssegnati null " + p.transform.GetSiblingIndex(), p.gameObject);
            }
            if(p.pioloVisivo.blocchiAssegnati[p.pioloVisivo.index].posizioneBlocco.x == coordinata) {
                return p;
            }
        }
        return null;
    }
    #endregion
    #region Blocco
    public void CancellaBloccoLivello(BloccoLivello blocco) {
        int da = blocco.posizioneFinale;
        int fino = blocco.posizioneFinale - blocco.pioli + 1;
        int daPosizionare = fino - da;
        daPosizionare = Mathf.Abs(daPosizionare);
        for(int i = daPosizionare; i >= 0; i--) {
            int posizione = blocco.posizioneFinale - i;
            GameObject go = PrendiPiolo(posizione)?.gameObject;
            if(go != null)
                DestroyImmediate(go);
        }
    }
    public BloccoLivello GeneraBloccoLivello(int posizioneIniziale) {
        return GeneraLivelloCasuale(posizioneIniziale);
    }
    private void ResettaNumeroPioliDaGenerare() {
    }
    #endregion
    #region Livello
    private void BottoneGeneraLivelloCasuale() { GeneraLivelloCasuale(); }
    public BloccoLivello GeneraLivelloCasuale(int posizioneIniziale = 0) {
        if(EditorLivelliGenerazione.Piattaforme.pioliDaCreare == null || EditorLivelliGenerazione.Piattaforme.pioliDaCreare.Length <= 0) {
            Debug.LogError("Nessun piolo da creare.");
            return null;
        }
        DatiPiolo[] mappa = new DatiPiolo[500];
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
        Evbemex.DestroyChildren(containerPioli);
        Evbemex.DestroyChildren(asteLaterali);
        Evbemex.DestroyChildren(traguardo);
        // Crea i pioli nell'ordine della mappa.
        listaMappaRimanente.Sort((x, y) => x.posizione.CompareTo(y.posizione));
        foreach(PosizioneMappa posizioneMappa in listaMappaRimanente) {
            EditorLivelliGenerazione.Piattaforme.CreaPiolo(this, posizioneIniziale + posizioneMappa.posizione, posizioneMappa.datiPiolo);
        }
        ContaPioli();
        ControllaPiolo();
        return null;
    }
    public void BottoneSalvaLivello() { SalvaLivello(); }
    public void SalvaLivello() {
#if UNITY_EDITOR
        Livello nuovoLivello = SerializzaLivello();
        EditorLivelliPercorsi.GetPercorsi();
        nuovoLivello.SalvaLivello(percorsoSalvataggio + nuovoLivello.nomeLivello + ".json");
        AssetDatabase.Refresh();
#endif
    }
    public void BottoneCaricaLivello() { CaricaLivello(); }
    public void CaricaLivello() {
        ElementoLivelliScriptable nuovoLivello = livelloDaCaricare.CaricaLivello(percorsoSalvataggio + livelloDaCaricare.nomeLivello + ".json");
        nuovoLivello.AzioneDopoCaricamento();
#if UNITY_EDITOR
        AssetDatabase.Refresh();
#endif
    }
    public Livello SerializzaLivello() {
        Livello nuovoLivello = new Livello(this);
        return nuovoLivello;
    }
    private void CambiaAmbientazioneEditor() { CambiaAmbientazione(); }
    public void CambiaAmbientazione(float durataTransizione = 0f) {
        if(ambientazione == null) {
            Debug.Log("Non hai impostato nessuna ambientazione");
            return;
        }
        Ambientazione ambientazioneEnum = EditorLivelliPercorsi.GetAmbientazione(ambientazione.name);
        if(ambientazioneEnum == Ambientazione.Nessuna) {
            Debug.LogError("Non esiste l'ambientazione " + ambientazione.name);
        }
        CambiaAmbientazione(ambientazioneEnum, durataTransizione);
        ImpostaAmbientazione(durataTransizione);
    }
    public void CambiaAmbientazione(Ambientazione ambientazione, float durataTransizione = 0f) {
        this.ambientazione = PrendiAssetAmbientazione(ambientazione);
        ImpostaAmbientazione(durataTransizione);
    }
    public void CambiaDescrizioneBloccoDaGenerare(DescrizioneBlocco descrizioneBlocco) {
        Debug.Log("Cambiata ambientazione: " + descrizioneBlocco.ambientazione);
        bloccoDaGenerare = descrizioneBlocco;
        ambientazione = PrendiAssetAmbientazione(descrizioneBlocco.ambientazione);
        ImpostaAmbientazione();
    }
    public AssetAmbientazione PrendiAssetAmbientazione(Ambientazione ambientazione) {
        for(int i = 0; i < listaAssetAmbientazioni.Length; i++) {
            if(listaAssetAmbientazioni[i].nome == ambientazione)
                return listaAssetAmbientazioni[i];
        }
        return default;
    }

    public void BottoneCancellaLivello() { CancellaLivello(); }
    public void CancellaLivello() {
        Livello vecchioLivello = new Livello();
        EditorLivelliPercorsi.GetPercorsi();
        vecchioLivello.CancellaLivello(percorsoSalvataggio + livelloDaCaricare.nomeLivello + ".json");
#if UNITY_EDITOR
        AssetDatabase.Refresh();
#endif
    }
    public void CalcolaPunteggioMassimo() {
        bool modalitaRaceStretta = false;
        float totalePunteggio = EditorLivelliGenerazione.Piattaforme.GetPunteggioMassimoPioli(controllerLivello, this, 0);
        Livello vecchioLivello = SerializzaLivello();
        EditorLivelliPercorsi.GetPercorsi();
        vecchioLivello.CambiaPunteggioMassimo(percorsoSalvataggio + livelloDaCaricare.nomeLivello + ".json", modalitaRaceStretta, totalePunteggio);
#if UNITY_EDITOR
        AssetDatabase.Refresh();
#endif
    }
    public void CreaLivello(int posizioneIniziale = 0) {
        GeneraLivelloCasuale(posizioneIniziale);
        CalcolaPunteggioMassimo();
        SalvaLivello();
    }

    public void ContaPioli() {
        Piolo[] pioliLivello = FindObjectsByType<Piolo>(FindObjectsInactive.Exclude, FindObjectsSortMode.None);
        int pioliTeletrasporto = FindObjectsByType<PioloTeletrasporto>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).Length;
        int pioliSalterino = FindObjectsByType<PioloSalterino>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).Length;
        int pioliPropulsore = FindObjectsByType<PioloPropulsore>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).Length;
        int pioliGravita = FindObjectsByType<PioloMollaGravita>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).Length;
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
        foreach(var piolo in pioli) {
            if(piolo.pioloVisivo.blocchiAssegnati == null || piolo.pioloVisivo.blocchiAssegnati.Length <= 0 || piolo.pioloVisivo.blocchiAssegnati[piolo.pioloVisivo.index] == null) {
                continue;
            }
            if(piolo.prossimoPiolo != null) {
                controllato &= piolo.pioloVisivo.blocchiAssegnati[piolo.pioloVisivo.index].posizioneBlocco.x <= piolo.prossimoPiolo.pioloVisivo.blocchiAssegnati[piolo.prossimoPiolo.pioloVisivo.index].posizioneBlocco.x;
            }
        }
        if(pioli.Length > 0) {
            float altezzaBase = controllerLivello.altezzaBase;
            foreach(var piolo in pioli) {
                float altezzaPiano = ControllerLivello.GetAltezzaPiano(piolo.transform.position.x);
                bool apposto = Evbemex.Compare(altezzaBase, piolo.transform.position.y - altezzaPiano, 0.01f);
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
        float dimensioneAlt = cameraDaSpostare.orthographicSize - mosseConsentite.dimensioneMinimaCamera.y;
        if(cameraDaSpostare.transform.position.y >= (0 - dimensioneAlt)) {
            Vector3 newPos = new Vector3(cameraDaSpostare.transform.position.x, (0 - dimensioneAlt), cameraDaSpostare.transform.position.z);
            cameraDaSpostare.transform.position = newPos;
        }
        if(cameraDaSpostare.transform.position.y <= (0 - (cameraDaSpostare.orthographicSize - mosseConsentite.dimensioneMassimaCamera.y))) {
            Vector3 newPos = new Vector3(cameraDaSpostare.transform.position.x, (0 - (cameraDaSpostare.orthographicSize - mosseConsentite.dimensioneMassimaCamera.y)), cameraDaSpostare.transform.position.z);
            cameraDaSpostare.transform.position = newPos;
        }
        float dimensioneAsse = (cameraDaSpostare.orthographicSize * 2f) * cameraDaSpostare.aspect;
        float dimensioneAx = dimensioneAsse - mosseConsentite.dimensioneMinimaCamera.x;
        if(cameraDaSpostare.transform.position.x <= -dimensioneAx) {
            Vector3 newPos = new Vector3(-dimensioneAx, cameraDaSpostare.transform.position.y, cameraDaSpostare.transform.position.z);
            cameraDaSpostare.transform.position = newPos;
        }
        if(cameraDaSpostare.transform.position.x >= (dimensioneAsse * 3) + (cameraDaSpostare.orthographicSize - mosseConsentite.dimensioneMassimaCamera.x)) {
            Vector3 newPos = new Vector3((dimensioneAsse * 3) + (cameraDaSpostare.orthographicSize - mosseConsentite.dimensioneMassimaCamera.x), cameraDaSpostare.transform.position.y, cameraDaSpostare.transform.position.z);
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
