/*
 * Defines a spherical area, centred on this object, whose camera shake fades with the main
 * camera's distance from the centre. RegistraVolume hands the volume to every Shaker that uses
 * volumes and marks it ready; UnregistraVolume removes it from the Shakers listed in shakers and
 * zeroes the shake. notificaRegister and notificaUnregister choose which Unity message triggers
 * each call, and in play mode no message handler registers or unregisters while attivo is false.
 * CompleteShaking turns nuovoShake into intensitaCorrente.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public partial class VolumeShaker : MonoBehaviour
{
    [Header("IMPOSTAZIONI")]
    [Tooltip("Non esegue la Register/Unregister su Start Enable Awake Destroy Disable se vero")]
    public bool attivo;
    [Tooltip("Valore di CameraShake all'epicentro del Volume (in metri)"), Range(0, 10)]
    public float intensitaAlCentro = 0.3f;
    [Tooltip("La curva di Intensità alla distanza del Volume in percentuale")]
    public AnimationCurve curvaFalloff = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
    [Tooltip("Raggio del Volume in metri")]
    public float raggio = 6.0f;

    [Header("GESTORE")]
    [Tooltip("Controlla il centro del volume da oggetti che implementano l'inerfaccia IDistanza3D. Se non implementa l'interfaccia usa la posizione del centro del Volume")]
    public bool mandaEventiObserver;
    [EnableIf("mandaEventiObserver")]
    [Tooltip("Manda evento di entrata o uscita per aggiornare i " +
        "comportamenti degli IDistanza3D sulla distanza dal volume")]
    public TipoNotificaRegister notificaRegister = TipoNotificaRegister.OnStart;

    [EnableIf("mandaEventiObserver")]
    [Tooltip("Manda evento di entrata o uscita per aggiornare " +
        "i comportamenti degli IDistanza3D sulla distanza dal volume")]
    public TipoNotificaUnregister notificaUnregister = TipoNotificaUnregister.OnDestroy;

    [Header("GIZMOS")]
    public TipoGizmos disegnaGizmo = TipoGizmos.Mai;

    [EnableIf("mandaEventiObserver")]
    [ButtonInspector("RegistraVolume", "Register Volume")]
    [SerializeField] bool inspector_bottone_62;
    [EnableIf("mandaEventiObserver")]
    [ButtonInspector("UnregistraVolume", "Unregister Volume")]
    [SerializeField] bool inspector_bottone_61;

    [Header("STATO")]
    [Tooltip("Se falso gli shake ricevuti non contano")]
    public bool contribusce = true;
    [ReadOnly] public bool shakeAttivo = true;
    [ReadOnly] public bool isReadyToShake;
    [ReadOnly] public float shake;
    /// <summary>
    /// Shake value that CompleteShaking scales into intensitaCorrente.
    /// </summary>
    [ReadOnly] public float nuovoShake;
    /// <summary>
    /// Camera shake that the volume gives now: the contributed shake times intensitaAlCentro, falling
    /// off along curvaFalloff with the main camera's distance from the centre over raggio.
    /// </summary>
    [ReadOnly] public float intensitaCorrente;
    /// <summary>
    /// The Shakers this volume unregisters from; UnregistraVolume empties it.
    /// </summary>
    [HideInInspector] public Shaker[] shakers = new Shaker[0];

    #region Proprietà
    public bool IsRegisterOnStart()
    {
        if (notificaRegister == TipoNotificaRegister.OnStart)
            return true;
        return false;
    }
    public bool IsRegisterOnAwake()
    {
        if (notificaRegister == TipoNotificaRegister.OnAwake)
            return true;
        return false;
    }
    public bool IsRegisterOnEnable()
    {
        if (notificaRegister == TipoNotificaRegister.OnEnable)
            return true;
        return false;
    }
    public bool IsRegisterManuale()
    {
        if (notificaRegister == TipoNotificaRegister.Manuale)
            return true;
        return false;
    }

    public bool IsUnregisterOnDisable()
    {
        if (notificaUnregister == TipoNotificaUnregister.OnDisable)
            return true;
        return false;
    }
    public bool IsUnregisterOnDestroy()
    {
        if (notificaUnregister == TipoNotificaUnregister.OnDestroy)
            return true;
        return false;
    }
    public bool IsUnregisterManuale()
    {
        if (notificaUnregister == TipoNotificaUnregister.Manuale)
            return true;
        return false;
    }
    #endregion
    bool IsPlaying()
    {
        if (Application.isPlaying)
            return true;
        return false;
    }

    #region Overrides
    void Awake()
    {
        if (IsRegisterOnAwake() == true)
        {
            // Besides the attivo check, Awake registers only in play mode.
            if (attivo == false && Application.isPlaying == true)
                return;
            if (IsPlaying() == false)
                return;
            RegistraVolume();
        }
    }
    void Start()
    {
        if (IsRegisterOnStart() == true)
        {
            if (attivo == false && Application.isPlaying == true)
                return;
            RegistraVolume();
        }
    }
    void OnEnable()
    {
        if (IsRegisterOnEnable() == true)
        {
            if (attivo == false && Application.isPlaying == true)
                return;
            RegistraVolume();
        }
    }
    void OnDisable()
    {
        if (IsUnregisterOnDisable() == true)
        {
            if (attivo == false && Application.isPlaying == true)
                return;
            UnregistraVolume();
        }
    }
    void OnDestroy()
    {
        if (IsUnregisterOnDestroy() == true)
        {
            if (attivo == false && Application.isPlaying == true)
                return;
            UnregistraVolume();
        }
    }
    #endregion

    #region Register
    /// <summary>
    /// Registers the volume with every Shaker that works on volumes, so their shakes reach it.
    /// </summary>
    public void RegistraVolume()
    {
        // Inactive Shakers are found too, since the search includes inactive objects; Shakers with
        // usaVolumi off are skipped, and a missing listaVolumi is created before registering.
        foreach (Shaker shaker in FindObjectsOfType<Shaker>(true))
        {
            if (!shaker.usaVolumi)
                continue;
            if (shaker.listaVolumi == null)
                shaker.listaVolumi = new System.Collections.Generic.List<VolumeShaker>();
            shaker.RegistraVolume(this);
        }
        // Set even when no Shaker was found.
        isReadyToShake = true;
    }

    public void UnregistraVolume()
    {
        foreach (Shaker shaker in shakers)
            if (shaker != null && shaker.listaVolumi != null)
                shaker.UnregistraVolume(this);
        // Cleared after the loop, so a later UnregistraVolume has nothing to repeat;
        // intensitaCorrente drops to 0 at once.
        shakers = new Shaker[0];
        isReadyToShake = false;
        intensitaCorrente = 0;
    }

    public void CompleteShaking()
    {
        Camera telecamera = Camera.main;
        // Without a main camera the distance counts as 0, so the full centre intensity applies.
        float distanza = telecamera != null ? Vector3.Distance(telecamera.transform.position, transform.position) : 0f;
        // Zero when raggio is not positive or the camera is outside the sphere; e.g. raggio 6,
        // distance 3, nuovoShake 1 and intensitaAlCentro 0.3 give 1 * 0.3 * curve(0.5) = 0.15 with
        // the default curve.
        intensitaCorrente = raggio > 0 && distanza <= raggio ? nuovoShake * intensitaAlCentro * curvaFalloff.Evaluate(distanza / raggio) : 0f;
    }
    #endregion

    #region Disegna Gizmos
    void OnDrawGizmos()
    {
        // Gizmos are drawn only outside play mode: with Sempre always, with SoloSelected only
        // while selected, with Mai never.
        if (disegnaGizmo == TipoGizmos.Sempre && IsPlaying() == false)
        {
            DisegnaGizmo();
        }
    }
    void OnDrawGizmosSelected()
    {
        if (disegnaGizmo == TipoGizmos.SoloSelected && IsPlaying() == false)
        {
            DisegnaGizmo();
        }
    }

    void DisegnaGizmo()
    {
        // No sphere is drawn for an inactive volume.
        if (attivo == false)
            return;

        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, raggio);
    }
    #endregion

    /// <summary>
    /// Chooses the Unity message that registers the volume; with Manuale the call is left to other
    /// code or to the inspector button.
    /// </summary>
    public enum TipoNotificaRegister
    {
        OnStart,
        OnEnable,
        OnAwake,
        Manuale,
    }
    public enum TipoNotificaUnregister
    {
        OnDestroy,
        OnDisable,
        Manuale,
    }
    public enum TipoGizmos
    {
        Mai,
        Sempre,
        SoloSelected,
    }
}
