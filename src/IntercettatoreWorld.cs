/*
 * Keeps one instance of prefabIntercettatore parented to the main camera. Start and Init each
 * destroy any earlier instance and spawn a new one on the camera's layer, and the other methods
 * detach it or switch it on and off. On quit, the instance and this singleton's object are
 * destroyed.
 */
using UnityEngine;

public class IntercettatoreWorld : SingletonIstanziabile<IntercettatoreWorld>
{
    [Header("Settings")]
    public GameObject prefabIntercettatore;
    [SerializeField, ReadOnly] private GameObject intercettatoreSpawnato;

    [EnableIf(TipoRuntime.PlayMode)][SerializeField, ButtonInspector(nameof(AttaccaAllaTelecamera))] private bool inspector_bottone_7;
    [EnableIf(TipoRuntime.PlayMode)][SerializeField, ButtonInspector(nameof(AttivaInterazione))] private bool inspector_bottone_20;
    [EnableIf(TipoRuntime.PlayMode)][SerializeField, ButtonInspector(nameof(DisattivaInterazione))] private bool inspector_bottone_21;

    private Camera telecamera;

    private bool IsPlaying()
    {
        return Application.isPlaying;
    }
    void Start()
    {
        this.AttaccaAllaTelecamera();
    }

    /// <summary>
    /// Called by Controller.InizializzaManager: attaches the catcher to the camera.
    /// </summary>
    public void Init()
    {
        this.AttaccaAllaTelecamera();
    }


    /// <summary>
    /// Camera.main is looked up only while no camera is cached; without one, nothing is spawned.
    /// Without a prefab, the current instance is kept.
    /// </summary>
    public void AttaccaAllaTelecamera()
    {
        if (this.telecamera == null)
        {
            this.TrovaTelecamera();
            if (this.telecamera == null)
            {
                Debug.LogWarning("Controller: impossibile ottenere riferimento telecamera");
                return;
            }
        }

        if (this.prefabIntercettatore != null)
        {
            if (this.intercettatoreSpawnato != null)
            {
                // Destroy takes effect at the end of the frame, so the old instance is switched
                // off first to stop it acting in the meantime.
                if (this.intercettatoreSpawnato.activeSelf) this.intercettatoreSpawnato.SetActive(false);
                MonoBehaviour.Destroy(this.intercettatoreSpawnato);
                this.intercettatoreSpawnato = null;
            }

            this.intercettatoreSpawnato = MonoBehaviour.Instantiate(this.prefabIntercettatore);

            // The world pose is kept, so the offset from the camera depends on where the camera is
            // when this runs. Only the root object takes the camera's layer.
            this.intercettatoreSpawnato.transform.SetParent(this.telecamera.transform, true);
            this.intercettatoreSpawnato.layer = this.telecamera.gameObject.layer;
        }
    }

    /// <summary>
    /// Like AttivaInterazione and DisattivaInterazione, this needs an instance already spawned by
    /// AttaccaAllaTelecamera.
    /// </summary>
    public void StaccaDallaTelecamera()
    {
        this.intercettatoreSpawnato.transform.parent = null;
        this.intercettatoreSpawnato.SetActive(false);
    }


    private void TrovaTelecamera()
    {
        this.telecamera = Camera.main;
    }


    public void AttivaInterazione()
    {
        this.intercettatoreSpawnato.SetActive(true);
    }


    public void DisattivaInterazione()
    {
        this.intercettatoreSpawnato.SetActive(false);
    }

    public void SetInterazione(bool valore)
    {
        if (valore)
        {
            this.AttivaInterazione();
        }
        else
        {
            this.DisattivaInterazione();
        }
    }

    void OnApplicationQuit()
    {
        Debug.Log("Eseguo distruzione IntercettatoreWorld");
        if (this.intercettatoreSpawnato != null)
        {
            this.StaccaDallaTelecamera();
            MonoBehaviour.Destroy(this.intercettatoreSpawnato);
        }

        Destroy(IntercettatoreWorld.Instance.gameObject);
    }

}
