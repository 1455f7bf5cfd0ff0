/*
 * Runs the game's startup, owns the player's save, serializes scene changes and sends results to
 * leaderboards, achievements and daily rewards, reached elsewhere through Controller.Instance.
 * Start reads the local save file into the nested save object, applies debug overrides, starts the
 * services, then plays the intro and hands over to the loader and the first scene. The arcade,
 * race and story result methods change that save object and call Salva, which writes the file and,
 * once game services are up, a cloud copy. Carica keeps whichever save carries the later
 * timestamp. The isCambiandoScena flag allows one scene change at a time, isSalvandoInCloud allows
 * one cloud write, and a timer with a ready flag gates interstitial ads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DarkTonic.MasterAudio;
using EasyMobile;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Controller : SingletonIstanziabile<Controller>
{
    /// <summary>
    /// Holds debug toggles and also every leaderboard ID that the Submit methods and
    /// DaGiornoALeaderboard report to.
    /// </summary>
    [Header("Impostazioni Debug")]
    public ImpostazioniDebug impostazioniDebug;

    [VELTEREL.HeaderStackable('-', 1, 0, "Altro")]
    [SerializeField] private bool inspector_header_134;
    /// <summary>
    /// PrendiQuantitaDiamondPack searches this array by tipo and uses the first matching entry.
    /// </summary>
    public QuantitaDiamondPack[] quantitaDiamondPacks;
    [VELTEREL.HeaderStackable('-', 1, 0, "Valutazione")]
    [SerializeField] private bool inspector_header_131;
    /// <summary>
    /// ChiediValutazione compares this with the save's launch count and the story threshold below;
    /// both must be reached.
    /// </summary>
    public int accensioniMinimePerValutazione;
    public int livelloStoriaMinimoPerValutazione;
    public Modale modaleValutazione;

    [VELTEREL.HeaderStackable('-', 1, 0, "Ad")]
    [SerializeField] private bool inspector_header_13124;
    /// <summary>
    /// Measured in seconds of frame time, since AumentaTimerAd adds Time.deltaTime to the timer
    /// once per frame.
    /// </summary>
    public float sogliaInterstitialAd;
    /// <summary>
    /// Grows from 0 up to the threshold and is reset only by Start and by an interstitial actually
    /// being shown.
    /// </summary>
    [VELTEREL.ReadOnly] [SerializeField] private float timerInterstitialAd;
    /// <summary>
    /// Set by SalvaProgressoLivello when the finished level allows interstitials, and cleared when
    /// one is shown.
    /// </summary>
    [VELTEREL.ReadOnly] public bool isInterstitialAdReady;

    [Header("Salvataggio")]
    public string nomeSalvataggio;
    public string nomeSalvataggioCloud;
    /// <summary>
    /// Selects the form that Salva writes and that CaricaSalvataggioLocale expects. Changing it
    /// while an existing file is on disk makes the next read interpret that file in the other form.
    /// </summary>
    public bool salvataggioCriptato;
    /// <summary>
    /// The single live save: every result method mutates this object in place, and Carica or
    /// ConvertiSalvataggioDaBytes replace it.
    /// </summary>
    public SalvataggioClimbTheLadder salvataggio;
    [VELTEREL.ButtonInspector(seExistsAltrimentiDisabilita = true, testoNormale = "Resetta progressi", testoClick = "Sicuro sicuro?", funzione = "Resetta", parametri = null)]
    [SerializeField] private bool inspector_bottone_31;
    public string stringaSalvataggio;

    [VELTEREL.HeaderStackable('-', 1, 0, "Menu iniziale")]
    [SerializeField] private bool inspector_header_62;
    public GameObject menuIniziale;

    [Header("Toast")]
    public PoolSystem poolToast;
    public OpzioniToast opzioniToast;
    public DatiToast toastDiProva;
    [VELTEREL.EnableInPlayMode]
    [VELTEREL.ButtonInspector(testoNormale = "Toast", testoClick = "Toast", funzione = "ToastDiProva", seExistsAltrimentiDisabilita = true)]
    [SerializeField] private bool inspector_bottone_385;

    [Header("SFX")]
    public AudioClip suonoBottonePremuto;
    public AudioClip suonoBottoneTap;
    public AudioClip suonoBloccato;
    public AudioClip suonoIndietro;

    [Header("Colori rarità")]
    public Color[] coloriRarita;
    [Header("Traduzioni rarità")]
    public StringaTradotta[] traduzioniRarita;

    [Header("Musiche")]
    public TracciaMusicale tracciaMainMenu;

    public Loader loader;
    public Transizione spinner;
    [Header("Stato")]
    public int menuInizialePremuto;
    public Livello livelloDaCaricare;
    public Modalita modalita;
    /// <summary>
    /// ReadOnly here means the field is shown in the inspector and cannot be edited there; at
    /// runtime it is still an ordinary field.
    /// </summary>
    [VELTEREL.ReadOnly] public bool isResetting;
    /// <summary>
    /// Set by CaricaLivello to the mode that was active before a level load. A NoMode (menu) load
    /// leaves it unchanged.
    /// </summary>
    [VELTEREL.ReadOnly] public Modalita modalitaDalQualeSiamoUsciti;
    /// <summary>
    /// Set when a scene change starts and cleared only by the callback passed to ControllerMenu.
    /// Requests that arrive while it is set are dropped.
    /// </summary>
    private bool isCambiandoScena;
    /// <summary>
    /// Set when a cloud write starts and cleared in SalvataggioInCloudCompletato, on success and on
    /// error alike.
    /// </summary>
    private bool isSalvandoInCloud;
    /// <summary>
    /// Makes InizializzaManager run its Init calls once per instance, even though
    /// ApplicaImpostazioni can reach it more than once.
    /// </summary>
    private bool inizializzato;

    public GestoreMateriali gestoreMateriali;
    public ControllerMenu controllerMenu;
    public IntercettatoreWorld intercettatore;
    public AdManager adManager;
    public IAPManager iAPManager;
    public EasyMobileProManager easyMobile;
    public AchievementManager achievementManager;
    public DailyRewardManager dailyRewardManager;
    public CrossPromotion crossPromotion;
    /// <summary>
    /// Particles played on the story card that takes focus.
    /// </summary>
    public ParticleSystem particleGridCarosello;

    /// <summary>
    /// Filled at the top of Start. SalvataggioClimbTheLadder.Inizializza sizes the level progress
    /// list from it, so it must be set before any save is loaded.
    /// </summary>
    [VELTEREL.ReadOnly] public Livello[] listaLivelli;
    /// <summary>
    /// Last encrypted form produced by ConvertiSalvataggioInBytes or read from disk. The inspector
    /// button decrypts it back into the save.
    /// </summary>
    public byte[] salvataggioInBytes;
    /// <summary>
    /// Last JSON produced or read; refreshed by Salva, by both byte conversions and by
    /// CaricaSalvataggioLocale.
    /// </summary>
    public string salvataggioInJSON;
    [VELTEREL.ButtonInspector(seExistsAltrimentiDisabilita = true, testoNormale = "Salva", testoClick = "Salva", funzione = "SalvaInspector", parametri = null)]
    [SerializeField] private bool inspector_bottone_480;
    [VELTEREL.ButtonInspector(seExistsAltrimentiDisabilita = true, testoNormale = "Carica da bytes", testoClick = "Sicuro sicuro?", funzione = "ConvertiSalvataggioDaBytes", parametri = null)]
    [SerializeField] private bool inspector_bottone_481;

    /// <summary>
    /// Runs as a coroutine, and Update keeps ticking during its waits. The sequence is: 1 s of
    /// intro, the initial menu removed and the loader shown, 1.5 s, the first scene requested, then
    /// the loader hidden.
    /// </summary>
    public IEnumerator Start()
    {
        Application.targetFrameRate = 60;

        // The save written by the last run is read back before the debug settings and the
        // services are applied to it.
        this.listaLivelli = Risorse.PrendiTuttiLivelli();
        this.CaricaSalvataggioLocale();
        // Incremented after the load so that this launch is counted. If personalizzaTutto is set,
        // ApplicaImpostazioni overwrites the count with the debug value.
        this.salvataggio.accensioniTotaliUtente++;
        this.ApplicaImpostazioni();

        //Povero ma potente
        if (this.IsPlayMode()) MasterAudio.PlaySound("Intro");

        CambiaModalita(Modalita.Intro);

        Debug.Log("Avvio: intro, " + this.salvataggio.accensioniTotaliUtente + " accensioni");

        yield return new WaitForSeconds(1);

        //Tolgo il menu iniziale dalla scena
        if (this.IsPlayMode()) this.menuIniziale.SetActive(false);

        EntraLoader();

        Debug.Log("Avvio: menu iniziale tolto, entra il loader");

        yield return new WaitForSeconds(1.5f);

        // The debug shortcut loads Livello_1 in Story mode instead of the story selection menu.
        // Both paths go through CaricaLivello and its one-at-a-time guard.
        if (this.impostazioniDebug.saltaIntroAStoria)
        {
            CaricaLivelloInRam("Livello_1");
        }
        else
        {
            CambiaScena(TipoMenu.StorySelection);
        }

        EsciLoader();

        Debug.Log("Avvio: esce il loader");

        this.impostazioniDebug.PrendiComponenti();

        // Runs after the save is loaded and the launch counted, so the launch threshold sees the
        // current run.
        ChiediValutazione();

        //Resetto timer AD appena parte il gioco
        this.timerInterstitialAd = 0;
    }

    private bool IsPlayMode()
    {
        return Application.isPlaying;
    }

    private void Update()
    {
        AumentaTimerAd(Time.deltaTime);
    }

    /// <summary>
    /// Called with a frame delta. Time only accumulates below the threshold. Once it is reached,
    /// the interstitial is shown only if a level end has marked it ready, and only then does the
    /// timer restart and the mark is used up. With a threshold of 120 and 60 fps deltas, about 7200 calls pass before the
    /// first check can show an ad.
    /// </summary>
    public void AumentaTimerAd(float deltaTime)
    {
        const int moltiplicatore = 1;

        // Example: threshold 120, timer 119.99 and a delta of 0.0167 gives 120.0067. No ad is
        // shown on this call; the next call reaches the check.
        if (this.timerInterstitialAd < this.sogliaInterstitialAd)
        {
            this.timerInterstitialAd += moltiplicatore * deltaTime;
            return;
        }

        if (this.timerInterstitialAd >= this.sogliaInterstitialAd)
        {
            if (this.isInterstitialAdReady)
            {
                this.adManager.ShowAd();
                this.timerInterstitialAd = 0;
                this.isInterstitialAdReady = false;
            }
        }
    }

    public void InizializzaManager()
    {
        // Seven managers are initialized in a fixed order. If one of them throws, the flag is
        // already set, so the rest are never initialized on a later call.
        if (inizializzato) return;

        this.inizializzato = true;

        this.intercettatore.Init();
        this.adManager.Init();
        this.iAPManager.Init();
        this.easyMobile.Init();
        this.achievementManager.Init();
        this.dailyRewardManager.Init();
        this.crossPromotion.Init();
    }

    public void EntraLoader()
    {
        this.loader.AppariLoader();
    }

    public void EsciLoader()
    {
        this.loader.ScompariLoader();
    }

    public void EntraSpinner()
    {
        this.spinner.gameObject.SetActive(true);
        this.spinner.Appari();
    }

    public void EsciSpinner()
    {
        this.spinner.Scompari();
    }

    private void ToastDiProva()
    {
        this.Toast(this.toastDiProva);
    }

    public void Toast(DatiToast datiToast, float durataToast = 3, TipoToast? tipoToast = null)
    {
        // An empty pool gives null, and the toast is then silently skipped rather than queued.
        GameObject animToast = this.poolToast.GetItemDisponibile();
        if (animToast == null) return;

        // A null type means the top position; the cast below is safe only because this line has
        // filled it.
        if (tipoToast == null) tipoToast = TipoToast.Alto;

        animToast.GetComponent<Toast>().Inizializza(datiToast, (TipoToast)tipoToast, this, durataToast);
    }

    public void TogliToastAttivi()
    {
        // Only toasts marked active are told to expire. Each pooled object is expected to carry a
        // Toast component.
        if (this.poolToast.oggettiPool.Length <= 0) return;

        for (int i = 0; i < this.poolToast.oggettiPool.Length; i++)
        {
            Toast toastDaTogliere = this.poolToast.oggettiPool[i].GetComponent<Toast>();

            if (toastDaTogliere.isAttivo) toastDaTogliere.faiScadereIlToast = true;
        }
    }

    //Serve agli eventi
    public void CambiaModalita(Modalita modalita)
    {
        this.modalita = modalita;
    }

    /// <summary>
    /// A menu scene is loaded under NoMode, so the current mode and modalitaDalQualeSiamoUsciti are
    /// kept and the main-menu track starts.
    /// </summary>
    public void CambiaScena(TipoMenu scena)
    {
        CaricaLivello(scena.ToString(), Modalita.NoMode);
    }

    /// <summary>
    /// Loads the menu scene, then enters the given menu of it once the scene is loaded (the result screens' shop
    /// button).
    /// </summary>
    public void CambiaScena(TipoMenu scena, TipoMenu menu)
    {
        CambiaScena(scena);
        // The coroutine starts even if CambiaScena was dropped by the guard; it then waits for the
        // change already running and enters the menu after that one finishes.
        StartCoroutine(EntraMenuCoroutine(menu));
    }

    private IEnumerator EntraMenuCoroutine(TipoMenu menu)
    {
        // Waits until the Spostamento callback clears the flag, so the menu is entered in the
        // newly loaded scene and not the old one.
        yield return new WaitWhile(() => this.isCambiandoScena);
        ControllerMenu.Instance.CambiaMenu(menu);
    }

    /// <summary>
    /// Same guard and hand-off as CaricaLivello, but without the mode, music or sound-stopping
    /// steps, and with a success sound first.
    /// </summary>
    private IEnumerator CoroutineCambiaScena(string nomeScena)
    {
        if (this.isCambiandoScena) yield break;

        MasterAudio.PlaySound("ShortSuccessSound");

        this.isCambiandoScena = true;

        // The object array carries the target scene name and the callback that reopens the guard
        // once the scene is loaded.
        this.controllerMenu.CambiaScena("Spostamento", new object[] { nomeScena, (System.Action)(() => this.isCambiandoScena = false) });

        yield break;
    }

    public void CaricaLivelloInRam(string nomeLivello)
    {
        CaricaLivello(nomeLivello, Modalita.Story);
    }

    /// <summary>
    /// Only one scene change can run at a time: while isCambiandoScena is set, further requests are
    /// dropped. The flag is cleared once the scene has loaded.
    /// </summary>
    public void CaricaLivello(string nomeLivello, Modalita modalita)
    {
        // The flag is set before anything else, so a second call in the same frame is also
        // rejected.
        if (this.isCambiandoScena) return;

        this.isCambiandoScena = true;

        // Records the previous mode before it is overwritten, so the mode the player left can be
        // restored later; menu loads skip both steps.
        if (modalita != Modalita.NoMode) this.modalitaDalQualeSiamoUsciti = this.modalita;

        if (modalita != Modalita.NoMode) CambiaModalita(modalita);

        // A menu scene plays the main-menu track; a level changes to its own once it starts.
        if (modalita == Modalita.NoMode) MusicManager.Instance.CambiaTraccia(this.tracciaMainMenu.name, 1f, 1f);

        // Stops sounds attached to this controller's transform, so audio started here does not
        // carry into the next scene.
        MasterAudio.StopAllSoundsOfTransform(Controller.Instance.transform);

        // If ControllerMenu never invokes the callback, isCambiandoScena stays set and every later
        // scene change is ignored.
        this.controllerMenu.CambiaScena("Spostamento", new object[] { nomeLivello, (System.Action)(() => this.isCambiandoScena = false) });
    }

    public void ApplicaImpostazioni()
    {
        // Outside play mode nothing is applied or written, which keeps editor-time calls from
        // touching the save on disk.
        if (!this.IsPlayMode()) return;

        SalvataggioClimbTheLadder salvataggio = this.salvataggio;
        ImpostazioniDebug imp = this.impostazioniDebug;

        if (imp.personalizzaTutto)
        {
            salvataggio.diamanti = imp.diamanti;

            // Unlock runs before lock, so with both debug toggles on, the lock wins; the same
            // holds for levels below.
            if (imp.sbloccaTutteLeMani) salvataggio.SbloccaTutteLeMani();
            if (imp.bloccaTutteLeMani) salvataggio.BloccaTutteLeMani();

            if (imp.sbloccaTuttiLivelli) salvataggio.SbloccaTuttiLivelli();
            if (imp.bloccaTuttiLivelli) salvataggio.BloccaTuttiLivelli();

            salvataggio.accensioniTotaliUtente = imp.accensioniTotaliUtente;
            salvataggio.pioliScalati = imp.pioliScalati;
            salvataggio.tempoDiGioco = imp.tempoDiGioco;
            salvataggio.cadute = imp.cadute;

            salvataggio.teletrasporti = imp.teletrasporti;
            salvataggio.esplosioni = imp.esplosioni;
            salvataggio.elettrizzazioni = imp.elettrizzazioni;

            // The override is used up after one application, so later launches keep the values
            // played since.
            imp.personalizzaTutto = false;
        }

        // Salva also tries a cloud write, but that write happens only if game services are already
        // initialized, and the managers are started only further down.
        this.Salva();

        // Passing the live object back to Carica means its own timestamp matches, so the
        // stale-save check passes and the call serves to run Inizializza and pad the lists.
        this.Carica(salvataggio);

        if (!imp.saltaInizializzazioneServizi) this.InizializzaManager();
        // The boards are reported once sign-in has answered: a report sent before it is dropped.
        if (!imp.saltaCaricamentoCloud) this.StartCoroutine(this.easyMobile.LogIn(accesso => { if (accesso) this.CaricaTuttiPunteggiOnline(); }));

        // Writes the same save a second time through SaveManager, after the services and the
        // sign-in coroutine have been started.
        SaveManager.Salva(this.nomeSalvataggio, this.salvataggio);
    }

    public RisultatiArcade NuovoPunteggioArcade(int metriPercorsi)
    {
        RisultatiArcade risultatoArcade = new RisultatiArcade();

        SalvataggioClimbTheLadder salvataggio = this.salvataggio;

        // A tie counts as a record: with recordArcade 50 and 50 metres the result is NewRecord and
        // the save is rewritten with 50.
        risultatoArcade.risultato = !(metriPercorsi < salvataggio.recordArcade) ? RisultatoArcade.NewRecord : RisultatoArcade.Normal;
        risultatoArcade.metriPercorsi = metriPercorsi;
        // Captured before the update, so on a new record this holds the previous best. Example:
        // record 40 and 55 metres gives recordAttuale 40.
        risultatoArcade.recordAttuale = salvataggio.recordArcade;

        if (risultatoArcade.risultato == RisultatoArcade.NewRecord)
        {
            salvataggio.recordArcade = metriPercorsi;
            this.Salva();
        }

        // The record is reported even without an improvement, so the board always receives the
        // saved best.
        this.SubmitRecordArcadeOnline();
        this.achievementManager.ControllaAchievement(EventoAchievement.ArcadeMorto, metriPercorsi);
        this.dailyRewardManager.ControllaDailyReward(EventoDailyReward.PartitaArcadeCompletata, metriPercorsi);

        return risultatoArcade;
    }

    /// <summary>
    /// Race of the day giorno (1 = Monday): a time below the day's record, or a first time, becomes the new
    /// record. recordAttuale is the record the save holds afterwards; the day's board is always reported.
    /// </summary>
    public RisultatiRace NuovoTempoRace(int tempo, int giorno)
    {
        SalvataggioClimbTheLadder salvataggio = this.salvataggio;

        // Older or empty saves are grown to seven day slots; Array.Resize also handles a null
        // array and fills new slots with 0.
        if (salvataggio.recordRace == null || salvataggio.recordRace.Length < 7) Array.Resize(ref salvataggio.recordRace, 7);

        RisultatiRace risultatiRace = new RisultatiRace();
        risultatiRace.tempoOttenuto = tempo;
        risultatiRace.giorno = giorno;
        // giorno must be between 1 and 7 for the index. A slot holding 0 or less has no time yet,
        // so any time beats it. Example: record 0 and tempo 900 is a record; record 800 and tempo
        // 900 is not.
        risultatiRace.isRecord = salvataggio.recordRace[giorno - 1] <= 0 || tempo < salvataggio.recordRace[giorno - 1];

        if (risultatiRace.isRecord)
        {
            salvataggio.recordRace[giorno - 1] = tempo;
            this.Salva();
        }

        risultatiRace.recordAttuale = salvataggio.recordRace[giorno - 1];

        this.SubmitRecordRaceOnline(giorno);
        this.achievementManager.ControllaAchievement(EventoAchievement.GaraCompletata, giorno);
        // Against the day's record a race ends first (a new record) or second, on the podium either way.
        this.dailyRewardManager.ControllaDailyReward(EventoDailyReward.CorsaCompletata, tempo);
        this.dailyRewardManager.ControllaDailyReward(risultatiRace.isRecord ? EventoDailyReward.PiazzaCorsaPrimo : EventoDailyReward.SuperaCorsaArrivandoSecondo, tempo);
        this.dailyRewardManager.ControllaDailyReward(EventoDailyReward.PiazzaCorsaSuiPodio, tempo);

        return risultatiRace;
    }

    public int GetNumeroLivello(Livello livello, bool parteDaZero = false)
    {
        string nomeLivello = livello.name;

        // Example: "Livello_1_2" becomes "1_2". The loop finds '_' at index 1 and writes '.' at
        // index 9 of the full name, 8 being the length of the prefix, which gives "Livello_1.2".
        string numeroLivello = nomeLivello.Replace("Livello_", "");

        //Converte la stringa di tipo Livello_X_1 a X.1
        //Esempio: Livello_1_2 -> 1.2
        for (int i = 0; i < numeroLivello.Length; i++)
        {
            char numero = numeroLivello[i];

            if (int.TryParse(numero.ToString(), out int risultato))
            {
                //Sono numeri interi
            }
            else
            {
                // Each non-digit character after the prefix becomes a dot, which is later turned
                // into a '0'.
                char[] stringaInArray = nomeLivello.ToCharArray();
                stringaInArray[i + 8] = '.';

                nomeLivello = new string(stringaInArray);
            }
        }

        nomeLivello = nomeLivello.Replace("Livello_", "");

        if (!parteDaZero)
        {
            //Se il numero del livello è 0.X
            //devo incrementarlo in 1.X
            if (nomeLivello[0] == '0')
            {
                nomeLivello = "1" + nomeLivello.Substring(1);
            }
        }

        // Dots become zeros: "1.2" parses to 102. "0.3" first becomes "1.3", which is 103; with
        // parteDaZero it stays "003", which is 3.
        return int.Parse(nomeLivello.Replace('.', '0').Replace("Tutorial", "00"));
    }

    public void SalvaProgressoLivello(Livello livello, int stelle)
    {
        SalvataggioClimbTheLadder salvataggio = this.salvataggio;

        // The index is the number GetNumeroLivello builds, for example 102 for Livello_1_2, and it
        // is checked against the length of the progress list below.
        int indexLivello = GetNumeroLivello(livello);

        // Outside Story mode, progress is always written to slot 0.
        if (this.modalita != Modalita.Story) indexLivello = 0;

        // Indices beyond the list log an error and return before stars, hands, the ad flag or the
        // save are touched.
        if (indexLivello > salvataggio.listaProgressoLivelli.Length - 1)
        {
            Debug.LogError("Index livello sbagliato!");
            return;
        }

        //Tolgo sempre tutte le stelle quando inizia un livello
        salvataggio.listaProgressoLivelli[indexLivello].tolteTutteLeStelle = true;

        //Se ho fatto almeno 1 stella metto il valore true
        //oppure se il livello era già stato fatto almeno una volta
        if (stelle >= 1 || salvataggio.listaProgressoLivelli[indexLivello].isDone)
        {
            salvataggio.listaProgressoLivelli[indexLivello].isDone = true;
            salvataggio.listaProgressoLivelli[indexLivello].tolteTutteLeStelle = false;
        }

        // Only improvements are stored. Example: stored 2 and stelle 3 gives 3; stored 3 and
        // stelle 1 keeps 3.
        if (stelle > salvataggio.listaProgressoLivelli[indexLivello].stelline)
        {
            salvataggio.listaProgressoLivelli[indexLivello].stelline = stelle;
        }

        // Any non-zero star count grants the level's hand once more; AggiungiManoAllaCollezione
        // only sets a flag, so repeating it is harmless.
        if (stelle != 0)
        {
            ManoSbloccata manoSbloccata = livello.manoSbloccataAllaFine;

            if (manoSbloccata.tipo != TipoMano.NoType)
            {
                salvataggio.AggiungiManoAllaCollezione(manoSbloccata.skin, manoSbloccata.tipo);
            }
        }

        // Both purchase-attempt counters go back to 0 after each level. They feed the lucky-hand
        // and unlucky-hand boards, so those report the attempts since the last level.
        salvataggio.tentativiTotaliAcquistoMani = 0;
        salvataggio.tentativiFallitiAcquistoMani = 0;

        if (!livello.IsInterstitialAdDisabilitataPerQuestoLivello(this.modalita))
        {
            this.isInterstitialAdReady = true;
        }

        // Achievements get the zero-based number: for Livello_0_3 that is 3, where the save index
        // above used 103.
        this.achievementManager.ControllaAchievement(EventoAchievement.LivelloCompletato, GetNumeroLivello(livello, true));
        this.dailyRewardManager.ControllaDailyReward(EventoDailyReward.LivelloStoriaCompletato, stelle);
        this.dailyRewardManager.ControllaDailyReward(EventoDailyReward.OttieniStelle, salvataggio.ContaStelle());

        this.Salva();
        // Runs after Salva, so the board receives the star total that has just been stored.
        this.SubmitRecordStoryOnline();
    }

    /// <summary>
    /// Every call adds to the overall total; only Story, Arcade and Race also have a per-mode
    /// total, so other modes add to the overall figure alone.
    /// </summary>
    public void AggiungiTempoDiGioco(float tempoDaAggiungere, Modalita modalita)
    {
        SalvataggioClimbTheLadder salvataggio = this.salvataggio;

        salvataggio.tempoDiGioco += tempoDaAggiungere;

        switch (modalita)
        {
            case Modalita.Story:
                salvataggio.tempoModalitaStoria += tempoDaAggiungere;
                break;
            case Modalita.Arcade:
                salvataggio.tempoModalitaArcade += tempoDaAggiungere;
                break;
            case Modalita.Race:
                salvataggio.tempoModalitaRace += tempoDaAggiungere;
                break;
        }

        this.Salva();
    }

    public void AumentaMortiProgressoLivello(Livello livello)
    {
        SalvataggioClimbTheLadder salvataggio = this.salvataggio;

        // Uses the same index as SalvaProgressoLivello, but with no mode override and no range
        // check before the array is written.
        int indexLivello = this.GetNumeroLivello(livello);

        salvataggio.listaProgressoLivelli[indexLivello].numeroMorti += 1;

        this.Salva();
    }

    public void SalvaImpostazioni()
    {
        if (!this.IsPlayMode()) return;

        this.Salva();
    }

    public void SalvaInspector()
    {
        // The inspector button writes only the local file and skips the cloud copy.
        Salva(false);
    }

    public void Salva(bool salvaAncheInCloud = true)
    {
        // Milliseconds are converted to whole seconds with Math.Round, whose default rounding
        // sends halves to the even neighbour: 2500 ms becomes 2 and 3500 ms becomes 4. Carica
        // compares saves by this value.
        this.salvataggio.timeStampSalvataggio = (uint)Math.Round(DateTime.UtcNow.GetTimestampMillisecondi() / 1000d, 0);

        if (this.salvataggioCriptato)
        {
            // The encrypted branch refreshes salvataggioInJSON and salvataggioInBytes, then writes
            // the bytes under the same ".json" name.
            this.ConvertiSalvataggioInBytes();
            File.WriteAllBytes(Application.persistentDataPath + "/" + this.nomeSalvataggio + ".json", this.salvataggioInBytes);
        }
        else
        {
            this.salvataggioInJSON = JsonUtility.ToJson(this.salvataggio);
            File.WriteAllText(Application.persistentDataPath + "/" + this.nomeSalvataggio + ".json", this.salvataggioInJSON);
        }

        // The cloud always receives plain JSON, serialized again here after the timestamp has been
        // set, whatever the local form.
        if (salvaAncheInCloud) SalvaInCloud(JsonUtility.ToJson(this.salvataggio));
    }

    public void CaricaTuttiPunteggiOnline()
    {
        SubmitRecordArcadeOnline();
        SubmitRecordStoryOnline();
        SubmitRecordLuckyHandOnline();
        SubmitRecordUnluckyHandOnline();

        // One report is sent per day slot; SubmitRecordRaceOnline skips days that hold no time.
        for (int i = 0; i < this.salvataggio.recordRace.Length; i++)
        {
            int numeroGiorno = i + 1;

            SubmitRecordRaceOnline(numeroGiorno);
        }
    }

    public void SubmitRecordStoryOnline()
    {
        SalvataggioClimbTheLadder salvataggio = this.salvataggio;

        // The story board receives the star total, with a perfect level counting as 1 and not 4.
        int stelle = salvataggio.ContaStelle();

        string idLeader = this.impostazioniDebug.idPunteggioStory;

        GameServices.ReportScore(stelle, idLeader);
    }

    public void SubmitRecordArcadeOnline()
    {
        SalvataggioClimbTheLadder salvataggio = this.salvataggio;

        int recordArcade = salvataggio.recordArcade;

        string idLeader = this.impostazioniDebug.idPunteggioArcade;

        GameServices.ReportScore(recordArcade, idLeader);
    }

    public void SubmitRecordLuckyHandOnline()
    {
        SalvataggioClimbTheLadder salvataggio = this.salvataggio;

        int manoMigliore = salvataggio.tentativiTotaliAcquistoMani;

        string idLeader = this.impostazioniDebug.idPunteggioManoMigliore;

        GameServices.ReportScore(manoMigliore, idLeader);
    }

    public void SubmitRecordUnluckyHandOnline()
    {
        SalvataggioClimbTheLadder salvataggio = this.salvataggio;

        int manoPeggiore = salvataggio.tentativiFallitiAcquistoMani;

        string idLeader = this.impostazioniDebug.idPunteggioManoPeggiore;

        GameServices.ReportScore(manoPeggiore, idLeader);
    }

    public void SubmitRecordRaceOnline(int giorno)
    {
        // Days past the end of the array log an error in play mode and report nothing.
        if (giorno > this.salvataggio.recordRace.Length)
        {
            if (this.IsPlayMode()) Debug.LogError("Numero giorni non esiste!");
            return;
        }

        int recordRace = this.salvataggio.recordRace[giorno - 1];
        // 0 is a day with no race run, not a time: on its board the lower time ranks first.
        if (recordRace <= 0) return;

        string leader = DaGiornoALeaderboard(giorno);

        GameServices.ReportScore(recordRace, leader);
    }

    /// <summary>
    /// Maps days 1 to 7 to their board IDs; any other value gives null.
    /// </summary>
    public string DaGiornoALeaderboard(int giorno)
    {
        ImpostazioniDebug impostazioniDebug = this.impostazioniDebug;

        switch (giorno)
        {
            case 1:
                return impostazioniDebug.idPunteggioCorsaGiorno1;
            case 2:
                return impostazioniDebug.idPunteggioCorsaGiorno2;
            case 3:
                return impostazioniDebug.idPunteggioCorsaGiorno3;
            case 4:
                return impostazioniDebug.idPunteggioCorsaGiorno4;
            case 5:
                return impostazioniDebug.idPunteggioCorsaGiorno5;
            case 6:
                return impostazioniDebug.idPunteggioCorsaGiorno6;
            case 7:
                return impostazioniDebug.idPunteggioCorsaGiorno7;
        }

        return null;
    }

    public void Carica(SalvataggioClimbTheLadder salvataggioDaCaricare)
    {
        SalvataggioClimbTheLadder salvataggioVecchio = this.salvataggio;

        // A fresh object with timestamp 0 stands in when no save exists yet, so any incoming save
        // with a timestamp of 0 or more passes the check below.
        if (salvataggioVecchio == null)
        {
            salvataggioVecchio = new SalvataggioClimbTheLadder();
        }

        // A null incoming save, for example a failed deserialization, leaves the current save
        // untouched.
        if (salvataggioDaCaricare == null)
        {
            return;
        }

        //Se il salvataggio del cloud è precedente a quello salvato sul telefono
        //carico quello del telefono
        if (salvataggioVecchio.timeStampSalvataggio > salvataggioDaCaricare.timeStampSalvataggio)
        {
            return;
        }

        // Padding runs on the incoming object before it becomes live, so it relies on listaLivelli
        // and the achievement manager already being set up.
        salvataggioDaCaricare.Inizializza();

        this.salvataggio = salvataggioDaCaricare;
    }

    /// <summary>
    /// Reads back the local file that Salva writes, in the form salvataggioCriptato sets, and hands
    /// it to Carica. With no file the save held by the scene stays.
    /// </summary>
    public void CaricaSalvataggioLocale()
    {
        string percorsoSalvataggio = Application.persistentDataPath + "/" + this.nomeSalvataggio + ".json";

        // With no file on disk, the save held by the scene is used as it stands and is not passed
        // through Carica.
        if (!File.Exists(percorsoSalvataggio)) return;

        if (this.salvataggioCriptato)
        {
            this.salvataggioInBytes = File.ReadAllBytes(percorsoSalvataggio);
            this.salvataggioInJSON = EncryptionHelper.Decrypt(this.salvataggioInBytes, "SAVE_ENCRYPTION_KEY_PLACEHOLDER");
        }
        else
        {
            this.salvataggioInJSON = File.ReadAllText(percorsoSalvataggio);
        }

        Debug.Log("Salvataggio locale caricato: " + percorsoSalvataggio);

        // The file's save replaces the scene's save only if its timestamp is not older than the
        // scene's.
        this.Carica(JsonUtility.FromJson<SalvataggioClimbTheLadder>(this.salvataggioInJSON));
    }

    private void SalvaInCloud(string salvataggioInJSON)
    {
        if (!this.IsPlayMode()) return;

        if (GameServices.IsInitialized())
        {
            this.StartCoroutine(this.SalvaInCloudCoroutine(salvataggioInJSON));
        }
    }

    private IEnumerator SalvaInCloudCoroutine(string salvataggioInJSON)
    {
        // A second request made while a write is still running is dropped, not queued, so that
        // JSON never reaches the cloud.
        if (isSalvandoInCloud) yield break;

        isSalvandoInCloud = true;

        // Waits one frame before opening the cloud save.
        yield return null;

        this.easyMobile.ApriSalvataggioCloud(this.nomeSalvataggioCloud, (salvataggioAperto, errore) =>
        {
            // An open error is passed straight to the completion handler, so the in-progress flag
            // is cleared on both paths.
            if (string.IsNullOrEmpty(errore)) this.easyMobile.ScriviSalvataggioCloud(salvataggioAperto, Encoding.UTF8.GetBytes(salvataggioInJSON), SalvataggioInCloudCompletato);
            else SalvataggioInCloudCompletato(salvataggioAperto, errore);
        });
    }

    private void SalvataggioInCloudCompletato(SavedGame salvataggio, string errore)
    {
        this.isSalvandoInCloud = false;

        if (string.IsNullOrEmpty(errore))
        {
            if (this.IsPlayMode()) Debug.Log("Salvataggio in cloud finito!");

            //Dico il progresso di achievement "Indomabile salvando online"
            this.easyMobile.AumentaProgressoAchievement("Indomabile", 1);
        }
        else
        {
            if (this.IsPlayMode()) Debug.LogError("Errore: " + errore);
        }
    }

    public int PrendiQuantitaDiamondPack(TipoDiamondPack pack)
    {
        for (int i = 0; i < this.quantitaDiamondPacks.Length; i++)
        {
            if (this.quantitaDiamondPacks[i].tipo == pack)
            {
                return this.quantitaDiamondPacks[i].quantita;
            }
        }

        // An unknown pack type yields 0, and CompraDiamanti then adds nothing but still saves.
        Debug.LogError("Non esiste il pack");
        return 0;
    }

    public void CompraDiamondPackTiny()
    {
        int quantita = PrendiQuantitaDiamondPack(TipoDiamondPack.Tiny);

        CompraDiamanti(quantita);
    }

    public void CompraDiamondPackMedium()
    {
        int quantita = PrendiQuantitaDiamondPack(TipoDiamondPack.Medium);

        CompraDiamanti(quantita);
    }

    public void CompraDiamondPackLarge()
    {
        int quantita = PrendiQuantitaDiamondPack(TipoDiamondPack.Large);

        CompraDiamanti(quantita);
    }

    public void CompraDiamondPackHuge()
    {
        int quantita = PrendiQuantitaDiamondPack(TipoDiamondPack.Huge);

        CompraDiamanti(quantita);
    }

    private void CompraDiamanti(int quantita)
    {
        SalvataggioClimbTheLadder salvataggio = this.salvataggio;

        // Adds 10% with integer division, rounding down: 100 gives 110, and 15 gives 1650 / 100 =
        // 16.
        salvataggio.diamanti += quantita * 110 / 100;

        this.Salva();
    }

    /// <summary>
    /// ID dei prodotti IAP del black market, gli stessi della lista di IAPManager.
    /// </summary>
    public static string IAPStringDiamanti_1() { return "diamanti_tiny"; }
    public static string IAPStringDiamanti_2() { return "diamanti_medium"; }
    public static string IAPStringDiamanti_3() { return "diamanti_large"; }
    public static string IAPStringDiamanti_4() { return "diamanti_huge"; }
    public static string IAPStringRemoveAds() { return "rimuovi_ads"; }

    public void CompraRimuoviAd()
    {
        SalvataggioClimbTheLadder salvataggio = this.salvataggio;

        salvataggio.pubblicitaRimosse = true;

        this.Salva();
    }

    public void ImpostaVolumeMusica(float valore)
    {
        // With debugAudio set, the volume goes to the bus named in the debug settings instead of
        // the music bus.
        if (impostazioniDebug.debugAudio)
        {
            MasterAudio.SetBusVolumeByName(impostazioniDebug.testBus, valore);
        }
        else
        {
            MasterAudio.SetBusVolumeByName("Musiche", valore);
        }
    }

    public void ConvertiSalvataggioInBytes()
    {
        SalvataggioClimbTheLadder salvataggio = this.salvataggio;
        this.salvataggioInJSON = JsonUtility.ToJson(salvataggio);
        this.salvataggioInBytes = EncryptionHelper.Encrypt(this.salvataggioInJSON, "SAVE_ENCRYPTION_KEY_PLACEHOLDER");
    }

    public void ConvertiSalvataggioDaBytes()
    {
        // Replaces the live save directly, without Carica's timestamp check or Inizializza.
        string salvataggioInString = EncryptionHelper.Decrypt(this.salvataggioInBytes, "SAVE_ENCRYPTION_KEY_PLACEHOLDER");
        this.salvataggioInJSON = salvataggioInString;
        this.salvataggio = JsonUtility.FromJson<SalvataggioClimbTheLadder>(salvataggioInString);
    }

    /// <summary>
    /// The prompt is shown only when both the launch count and the next story level reach their
    /// minimums, and only once: valutazioneChiesta is saved when it is shown.
    /// </summary>
    public void ChiediValutazione()
    {
        // The prompt is skipped by the debug toggle or once it has been shown and saved.
        if (this.impostazioniDebug.saltaChiediValutazione || this.salvataggio.valutazioneChiesta)
        {
            return;
        }

        int accensioniMinime = this.accensioniMinimePerValutazione;
        int livelloStoriaMinimo = this.livelloStoriaMinimoPerValutazione;

        SalvataggioClimbTheLadder salvataggio = this.salvataggio;

        int accensioni = salvataggio.accensioniTotaliUtente;

        // PrendiLivelloDaGiocare returns the first level not yet done, counted from 1, or the list
        // length when all are done.
        if (accensioni >= accensioniMinime && salvataggio.PrendiLivelloDaGiocare() >= livelloStoriaMinimo)
        {
            this.modaleValutazione.scrittaTitolo.text = "Atej uspela zbierať?";
            this.modaleValutazione.scrittaSottotitolo.text = "Ak sa vám táto hra páči, ohodnoťte ju.\n<b>Dosť to pomôže a je to rýchle.</b>";
            this.modaleValutazione.Apri();

            // Saving straight away stops the prompt from appearing again on a later launch.
            salvataggio.valutazioneChiesta = true;
            this.Salva();
        }
    }

    public void ShowRewardedAd(Action callbackSuccesso, Action callbackFallimento = null)
    {
        AdManager ad = this.adManager;

        // The callbacks are stored on the manager before either branch, so they are in place on
        // the path that calls Gratis, which is given no arguments.
        ad.callbackSuccessoRewardedAd = callbackSuccesso;
        ad.callbackFallimentoRewardedAd = callbackFallimento;

        if (this.impostazioniDebug.mostraAdAlloStartUpAltrimentiVaiSubito)
        {
            ad.ShowRewardedAd(callbackSuccesso, callbackFallimento);
        }
        else
        {
            ad.Gratis();
        }
    }

    public void ShowAd()
    {
        this.adManager.ShowAd();
    }

    public void OnApplicationQuit()
    {
        // Quitting runs a full Salva, including the cloud attempt.
        this.Salva();
    }

    [Serializable]
    public class SalvataggioClimbTheLadder
    {
        public bool isVergine;

        /// <summary>
        /// Whole seconds written by Salva; Carica uses it to decide which of two saves to keep.
        /// </summary>
        public long timeStampSalvataggio;

        public int diamanti;

        public int accensioniTotaliUtente;

        public float tempoDiGioco;

        public float tempoModalitaStoria;

        public float tempoModalitaArcade;

        public float tempoModalitaRace;

        /// <summary>
        /// Reset to 0 by SalvaProgressoLivello and reported to the unlucky-hand board.
        /// </summary>
        public int tentativiFallitiAcquistoMani;

        /// <summary>
        /// Reset to 0 by SalvaProgressoLivello and reported to the lucky-hand board.
        /// </summary>
        public int tentativiTotaliAcquistoMani;

        public int pioliScalati;

        public int cadute;

        public int esplosioni;

        public int elettrizzazioni;

        public int teletrasporti;

        public int comboPiuLunga;

        public int recordArcade;

        /// <summary>
        /// One slot per weekday, index giorno - 1; a value of 0 or less means no time recorded for
        /// that day.
        /// </summary>
        public int[] recordRace;

        public bool pubblicitaRimosse;

        public bool valutazioneChiesta;

        public bool downSalvato;

        public string IDDownload;

        public int downloadsTotali;

        public ProgressoDailyReward dailyReward;

        public Skin manoDestraEquipaggiata;

        public Skin manoSinistraEquipaggiata;

        [VELTEREL.ButtonInspector(seExistsAltrimentiDisabilita = true, testoNormale = "Sblocca tutto", testoClick = "Sicuro sicuro?", funzione = "SbloccaTutteLeMani", parametri = null)]
        [SerializeField]
        private bool inspector_bottone_168;

        [VELTEREL.ButtonInspector(seExistsAltrimentiDisabilita = true, testoNormale = "Blocca tutto", testoClick = "Sicuro sicuro?", funzione = "BloccaTutteLeMani", parametri = null)]
        [SerializeField]
        private bool inspector_bottone_1618;

        [Space(18f)]
        [VELTEREL.ButtonInspector(seExistsAltrimentiDisabilita = true, testoNormale = "Sblocca tutto", testoClick = "Sicuro sicuro?", funzione = "SbloccaTuttiLivelli", parametri = null)]
        [SerializeField]
        private bool inspector_bottone_189;

        [VELTEREL.ButtonInspector(seExistsAltrimentiDisabilita = true, testoNormale = "Blocca tutto", testoClick = "Sicuro sicuro?", funzione = "BloccaTuttiLivelli", parametri = null)]
        [SerializeField]
        private bool inspector_bottone_1822;

        [Space(5f)]
        public ManoSbloccata[] listaManiSbloccate;

        /// <summary>
        /// Index 0 is treated as the tutorial by Inizializza; story results index this list by the
        /// number GetNumeroLivello builds.
        /// </summary>
        public ProgressoLivello[] listaProgressoLivelli;

        public ProgressoAchievement[] listaProgressoAchievement;

        /// <summary>
        /// Each section runs only in play mode and reads Controller.Instance, so the controller's
        /// level list and achievement manager must be ready first.
        /// </summary>
        public void Inizializza()
        {
            #region Inizializza progressoLivelli

            if (Application.isPlaying)
            {
                Debug.Log("Progresso livelli: " + this.listaProgressoLivelli.Length);

                // An empty list is rebuilt with one entry per level, each marked as having no
                // stars.
                if (this.listaProgressoLivelli.Length <= 0)
                {
                    Debug.LogWarning("Lista progresso livelli vuota!");

                    this.listaProgressoLivelli = new ProgressoLivello[Controller.Instance.listaLivelli.Length];

                    for (int i = 0; i < this.listaProgressoLivelli.Length; i++)
                    {
                        this.listaProgressoLivelli[i] = new ProgressoLivello();
                        this.listaProgressoLivelli[i].tolteTutteLeStelle = true;
                    }
                }

                // Example: 12 levels and 9 saved entries give diff 3. Entries 0 to 8 are kept, and
                // 9 to 11 are new and have no no-stars mark.
                int diff = Controller.Instance.listaLivelli.Length - this.listaProgressoLivelli.Length;

                Debug.Log("Differenza: " + diff);

                if (diff > 0)
                {
                    ProgressoLivello[] copiaListaProgressoLivelli = this.listaProgressoLivelli;

                    Debug.Log("Metto dentro il salvataggio i livelli mancanti con la diff " + diff);

                    this.listaProgressoLivelli = new ProgressoLivello[copiaListaProgressoLivelli.Length + diff];

                    for (int i = 0; i < this.listaProgressoLivelli.Length; i++)
                    {
                        this.listaProgressoLivelli[i] = i < copiaListaProgressoLivelli.Length ? copiaListaProgressoLivelli[i] : new ProgressoLivello();
                    }
                }

                // An entry 0 with no deaths is overwritten as done with 3 stars, which also drops
                // any other progress it held.
                if (this.listaProgressoLivelli[0].numeroMorti == 0)
                {
                    Debug.LogWarning("La lita progresso livelli del salvataggio non aveva inizializzato il tutorial, quindi lo inizializzo adesso");

                    this.listaProgressoLivelli[0] = new ProgressoLivello()
                    {
                        stelline = 3,

                        isDone = true
                    };
                }
            }

            #endregion

            #region Inizializza progressoAchievement

            if (Application.isPlaying)
            {
                Debug.Log("Progresso achievement: " + this.listaProgressoAchievement.Length);

                if (this.listaProgressoAchievement.Length <= 0)
                {
                    Debug.LogWarning("Lista progresso achievement vuota!");
                }

                // Growing only pads the array; the new slots beyond the old length keep their
                // default value.
                int diff = Controller.Instance.achievementManager.listaAchievement.Length - this.listaProgressoAchievement.Length;

                Debug.Log("Differenza: " + diff);

                if (diff > 0)
                {
                    ProgressoAchievement[] copiaListaProgressoAchievement = this.listaProgressoAchievement;

                    Debug.Log("Metto dentro il salvataggio degli achievement mancanti con la diff " + diff);

                    this.listaProgressoAchievement = new ProgressoAchievement[copiaListaProgressoAchievement.Length + diff];

                    for (int i = 0; i < copiaListaProgressoAchievement.Length; i++)
                    {
                        this.listaProgressoAchievement[i] = copiaListaProgressoAchievement[i];
                    }
                }
            }

            #endregion

            #region Inizializza dailyReward

            if (Application.isPlaying)
            {
                // Older saves without daily reward progress get a fresh object, so callers need
                // not handle null.
                if (this.dailyReward == null)
                {
                    this.dailyReward = new ProgressoDailyReward();
                }
            }

            #endregion
        }

        /// <summary>
        /// Returns the 1-based number of the first level not done, or -1 when every level is done;
        /// an empty list also returns -1.
        /// </summary>
        public int ControllaStoriaCompletata()
        {
            for (int i = 0; i < this.listaProgressoLivelli.Length; i++)
            {
                int livelloAttuale = i + 1;

                if (!this.listaProgressoLivelli[i].isDone)
                {
                    if (Application.isPlaying) Debug.Log("Storia a livello: " + livelloAttuale);

                    return livelloAttuale;
                }
            }

            return -1;
        }

        public void SbloccaTutteLeMani()
        {
            if (this.listaManiSbloccate.Length <= 0)
            {
                Inizializza();
            }

            for (int i = 0; i < this.listaManiSbloccate.Length; i++)
            {
                this.listaManiSbloccate[i].sbloccata = true;
            }
        }

        public void BloccaTutteLeMani()
        {
            if (this.listaManiSbloccate.Length <= 0)
            {
                Inizializza();
            }

            for (int i = 0; i < this.listaManiSbloccate.Length; i++)
            {
                this.listaManiSbloccate[i].sbloccata = false;
            }
        }

        /// <summary>
        /// True on an empty list, since no entry is locked.
        /// </summary>
        public bool TutteLeManiSbloccate()
        {
            for (int i = 0; i < this.listaManiSbloccate.Length; i++)
            {
                if (!this.listaManiSbloccate[i].sbloccata)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// True when no entry of that type is locked, including when no entry has that type.
        /// </summary>
        public bool TutteLeManiSbloccate(TipoMano tipo)
        {
            for (int i = 0; i < this.listaManiSbloccate.Length; i++)
            {
                ManoSbloccata mano = this.listaManiSbloccate[i];

                if (mano.tipo == tipo && !mano.sbloccata)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Only the first entry matching both skin and type is unlocked; a pair not in the list
        /// adds nothing.
        /// </summary>
        public void AggiungiManoAllaCollezione(Skin skin, TipoMano tipo)
        {
            for (int i = 0; i < this.listaManiSbloccate.Length; i++)
            {
                if (this.listaManiSbloccate[i].skin == skin && this.listaManiSbloccate[i].tipo == tipo)
                {
                    this.listaManiSbloccate[i].sbloccata = true;
                    break;
                }
            }
        }

        public bool IsManoPosseduta(Skin skin, TipoMano tipo)
        {
            for (int i = 0; i < this.listaManiSbloccate.Length; i++)
            {
                if (this.listaManiSbloccate[i].skin == skin && this.listaManiSbloccate[i].tipo == tipo)
                {
                    return this.listaManiSbloccate[i].sbloccata;
                }
            }

            return false;
        }

        /// <summary>
        /// A null type counts every unlocked hand; otherwise only unlocked hands of that type
        /// count.
        /// </summary>
        public int ContaManiPossedute(TipoMano? tipo = default(TipoMano?))
        {
            int maniPossedute = 0;

            for (int i = 0; i < this.listaManiSbloccate.Length; i++)
            {
                ManoSbloccata manoSbloccata = this.listaManiSbloccate[i];

                if (manoSbloccata.sbloccata)
                {
                    if (tipo != null)
                    {
                        if (manoSbloccata.tipo == tipo.Value)
                        {
                            maniPossedute++;
                        }
                    }
                    else
                    {
                        maniPossedute++;
                    }
                }
            }

            return maniPossedute;
        }

        /// <summary>
        /// A stored value of 4 marks a perfect level and counts as 1 star, or 0 without
        /// includiPerfect. Example: 3, 4 and 2 give 6, or 5 without perfects.
        /// </summary>
        public int ContaStelle(bool includiPerfect = true)
        {
            int stelleTotali = 0;

            for (int i = 0; i < this.listaProgressoLivelli.Length; i++)
            {
                ProgressoLivello item = this.listaProgressoLivelli[i];

                if (item.stelline == 4)
                {
                    if (includiPerfect) stelleTotali += 1;
                }
                else
                {
                    stelleTotali += this.listaProgressoLivelli[i].stelline;
                }
            }

            return stelleTotali;
        }

        public int PrendiLivelloDaGiocare()
        {
            if (Application.isPlaying) Debug.Log("Picco progresso livelli: " + this.listaProgressoLivelli.Length);

            for (int i = 0; i < this.listaProgressoLivelli.Length; i++)
            {
                int index = i + 1;

                if (!this.listaProgressoLivelli[i].isDone)
                {
                    return index;
                }
            }

            // With every level done, the list length is returned and not -1 as in
            // ControllaStoriaCompletata.
            return this.listaProgressoLivelli.Length;
        }

        public void SbloccaTuttiLivelli()
        {
            if (this.listaProgressoLivelli.Length <= 0)
            {
                Inizializza();
            }

            for (int i = 0; i < this.listaProgressoLivelli.Length; i++)
            {
                this.listaProgressoLivelli[i].isDone = true;
            }

            // A test toast is shown after the loop.
            Controller.Instance.Toast(Controller.Instance.toastDiProva);
        }

        public void BloccaTuttiLivelli()
        {
            if (this.listaProgressoLivelli.Length <= 0)
            {
                Inizializza();
            }

            for (int i = 0; i < this.listaProgressoLivelli.Length; i++)
            {
                this.listaProgressoLivelli[i].isDone = false;
            }

            Controller.Instance.Toast(Controller.Instance.toastDiProva);
        }
    }

    /// <summary>
    /// Four anchors for toasts: a hidden and a shown position at the top and at the bottom of the
    /// screen.
    /// </summary>
    [Serializable]
    public class OpzioniToast
    {
        public RectTransform posizioneAltoNascosto;

        public RectTransform posizioneBassoNascosto;

        public RectTransform posizioneAlto;

        public RectTransform posizioneBasso;
    }
}
