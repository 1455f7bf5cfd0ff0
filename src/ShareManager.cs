using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using EasyMobile;
using TMPro;

public partial class ShareManager : SingletonIstanziabile<ShareManager>
{
    public PolaroidShare polaroidShare;

    [Header("Dati share")]
    [Range(1, 100)]
    public int qualitaEsportazioneGIF = 36;

    public Recorder recorderMano;
    public RenderTexture renderTextureCameraMano;

    [HeaderAttribute("Recorder")]
    [ReadOnly]
    public Recorder recorderPartita;
    public RenderTexture renderTextureCameraPartita;

    [LineHorizontalStackable]
    [SerializeField]
    private bool inspector_lineaOrizzontale_9;

    [Header("Variabili Mano")]
    public GameObject setNewHand;
    public ManoGrafica manoPrefab;
    private GameObject manoSpawnata;
    public BollinoData bollinoDataNewHand;
    public TMP_Text scrittaNomeMano;

    [EnableInPlayMode]
    [ButtonInspector]
    [SerializeField]
    private bool inspector_bottone_23;

    [LineHorizontalStackable]
    [SerializeField]
    private bool inspector_lineaOrizzontale_10;

    [ReadOnly]
    [SerializeField]
    bool isRecordingMano=false;
    [ReadOnly]
    [SerializeField]
    bool isRecordingPartita = false;
    [ReadOnly]
    public bool isExportingGIF = false;

    private AnimatedClip clipMano;
    private AnimatedClip clipPartita;

    void Start()
    {
        // References are fetched again on each scene load because the cameras, and their render
        // textures, belong to the scene.
        SceneManager.sceneLoaded += ScenaCambiata;
    }

    void ScenaCambiata(Scene scene, LoadSceneMode mode)
    {
        PrendiReferences();
    }

    /// <summary>
    /// The scene's tagged cameras: their render textures and the recorder of the match on the gameplay camera.
    /// Throws when either tagged camera is missing from the loaded scene.
    /// </summary>
    public void PrendiReferences()
    {
        renderTextureCameraMano = GameObject.FindGameObjectWithTag("Camera_Mano").GetComponent<Camera>().targetTexture;
        renderTextureCameraPartita = GameObject.FindGameObjectWithTag("Camera_Gameplay").GetComponent<Camera>().targetTexture;
        recorderPartita = GameObject.FindGameObjectWithTag("Camera_Gameplay").GetComponent<Recorder>();
    }

    public void IniziaRegistrazionePartita()
    {
        Gif.StartRecording(recorderPartita);
        isRecordingPartita = true;
    }

    //Restituisce l'anijmatedclip della registrazione della partita
    public AnimatedClip FineRegistrazionePartita()
    {
        clipPartita = Gif.StopRecording(recorderPartita);
        isRecordingPartita = false;
        return clipPartita;
    }

    public void RegistraClipMano(Skin skin, TipoMano tipo, PolaroidShare polaroid)
    {
        StartCoroutine(RegistraClipManoCoroutine(skin, tipo, polaroid));
    }

    /// <summary>
    /// Shows the new hand in its set with name and date badge, records it for a few seconds and
    /// hands the clip to the polaroid.
    /// </summary>
    private IEnumerator RegistraClipManoCoroutine(Skin skin, TipoMano tipo, PolaroidShare polaroid)
    {
        setNewHand.SetActive(true);
        ManoGrafica mano = Instantiate(manoPrefab, setNewHand.transform);
        manoSpawnata = mano.gameObject;
        mano.tipo = tipo;
        mano.Inizializza(skin);
        scrittaNomeMano.text = skin.ToString();
        bollinoDataNewHand.Imposta();

        Gif.StartRecording(recorderMano);
        isRecordingMano = true;
        yield return new WaitForSecondsRealtime(3f);
        clipMano = Gif.StopRecording(recorderMano);
        isRecordingMano = false;

        Destroy(manoSpawnata);
        setNewHand.SetActive(false);
        polaroid.Play(clipMano);
    }

    /// <summary>
    /// isExportingGIF stays true until the completion callback; a failed export that never calls it
    /// leaves the flag set.
    /// </summary>
    public void EsportaGif(AnimatedClip clipDaEsportare)
    {
        isExportingGIF = true;

        // The time stamp in the name keeps exports from overwriting each other, down to the
        // second.
        Gif.ExportGif(clipDaEsportare, "GameplayPartita_" + System.DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".gif", 0, qualitaEsportazioneGIF, System.Threading.ThreadPriority.Normal, CallbackEsportazioneInCorso, CallbackEsportazioneCompletata);
    }

    // This callback is called during export progress, so you can update progress bar, for example.
    private void CallbackEsportazioneInCorso(AnimatedClip clip, float progress)
    {
    }

    // This callback is called when the export is completed.
    void CallbackEsportazioneCompletata(AnimatedClip clip, string path)
    {
        isExportingGIF = false;
        Sharing.ShareImage(path, "");
    }

    // Convert a RenderTexture to Texture2D
    Texture2D ConvertiInTexture2D(RenderTexture renderTexture)
    {
        // Saves the active texture so it can be restored after ReadPixels, which reads from the
        // active one.
        RenderTexture currentRenderTexture = RenderTexture.active;

        // Set the supplied RenderTexture as the active one
        RenderTexture.active = renderTexture;
        // Create a new Texture2D and read the RenderTexture image into it
        Texture2D tex = new Texture2D(renderTexture.width, renderTexture.height);
        tex.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);

        // Restore previously active render texture
        RenderTexture.active = currentRenderTexture;

        return tex;
    }
}
