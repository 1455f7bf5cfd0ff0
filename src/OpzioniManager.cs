/*
 * Keeps graphics, audio and miscellaneous settings, saves them as a single JSON file under
 * persistentDataPath, and pushes them to the URP asset, Application.targetFrameRate, AudioManager
 * and VibrationManager. Start waits one frame, loads the file, then applies it. Each setter
 * changes one value, applies only that value, and rewrites the whole file. Opzioni serves as the
 * JSON root that wraps the three groups.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;
using System.IO;
using System.Collections;

[System.Serializable]
public class OpzioniGrafiche : Opzioni
{
    public int fpsMassimi = 60;
    [Range(0.5f, 2f)]
    public float renderScale = 1f;
	public MsaaQuality antialias = MsaaQuality.Disabled;
}

[System.Serializable]
public class OpzioniAudio : Opzioni
{
    [Range(0f, 1f)]
    public float volume;
    [Range(0f, 1f)]
    public float volumeMusica;
    [Range(0f, 1f)]
    public float volumeSFX;
}

[System.Serializable]
public class OpzioniVarie : Opzioni
{
    public bool vibrazione;
}

public class OpzioniManager : Singleton<OpzioniManager>
{
    [SerializeField]
    UniversalRenderPipelineAsset impostazioniRenderPipeline;

    [Header("Impostazioni sempreingioco")]
    public OpzioniGrafiche opzioniGrafiche;
    public OpzioniAudio opzioniAudio;
    public OpzioniVarie opzioniVarie;

    public UnityEngine.Events.UnityEvent eventoApplicaImpostazioni;

    [Space(10)]
    [SerializeField]
    [ButtonInspector(nameof(ApplicaImpostazioni), "+", "Aggiungi un nuovo evento nella lista delle animazioni")] bool inspector_bottone_21;

    /// <summary>
    /// The one-frame wait lets every other object's Start run before the AudioManager and
    /// VibrationManager instances are used.
    /// </summary>
    IEnumerator Start()
    {
        yield return null;
        CaricaImpostazioni();
        ApplicaImpostazioni();
    }

    public void SetRenderScale(float renderScale) {
        opzioniGrafiche.renderScale = renderScale;
        impostazioniRenderPipeline.renderScale = opzioniGrafiche.renderScale;
        SalvaImpostazioni();
    }

    public void SetFpsMassimi(int fpsMassimi) {
        opzioniGrafiche.fpsMassimi = fpsMassimi;
        Application.targetFrameRate = opzioniGrafiche.fpsMassimi;
        SalvaImpostazioni();
    }
    /// <summary>
    /// Float overload so a UI slider event can drive it; the cast truncates, so 59.9 becomes 59.
    /// </summary>
    public void SetFpsMassimi(float fpsMassimi) { SetFpsMassimi((int)fpsMassimi); }

    public void SetVolumeGlobale(float volume) {
        opzioniAudio.volume = volume;
        AudioManager.Instance.SetVolumeMasterGruppo(opzioniAudio.volume);
        SalvaImpostazioni();
    }
    public void SetVolumeMusica(float volume) {
        opzioniAudio.volumeMusica = volume;
        AudioManager.Instance.SetVolumeMusica(opzioniAudio.volumeMusica);
        SalvaImpostazioni();
    }
    public void SetVolumeSFX(float volume) {
        opzioniAudio.volumeSFX = volume;
        AudioManager.Instance.SetVolumeSFX(opzioniAudio.volumeSFX);
        SalvaImpostazioni();
    }

    public void SetVibrazione(bool vibrazione) {
        opzioniVarie.vibrazione = vibrazione;
        VibrationManager.Instance.SetVibrazioneAttiva(opzioniVarie.vibrazione);
        SalvaImpostazioni();
    }

    public void ApplicaImpostazioni()
    {
		// Grafica
        impostazioniRenderPipeline.renderScale = opzioniGrafiche.renderScale;
        Application.targetFrameRate = opzioniGrafiche.fpsMassimi;
		impostazioniRenderPipeline.msaaQuality = opzioniGrafiche.antialias;

		// Audio
        AudioManager.Instance.SetVolumeMasterGruppo(opzioniAudio.volume);
        AudioManager.Instance.SetVolumeMusica(opzioniAudio.volumeMusica);
        AudioManager.Instance.SetVolumeSFX(opzioniAudio.volumeSFX);

        // Varie
        VibrationManager.Instance.SetVibrazioneAttiva(opzioniVarie.vibrazione);

		// Listeners are notified only after all groups have been pushed.
		if(eventoApplicaImpostazioni != null) eventoApplicaImpostazioni.Invoke();
    }

    public void SalvaImpostazioni()
    {
        string path = Application.persistentDataPath + "/Settings.json";
        // The three current group objects are wrapped in a new Opzioni and written with pretty
        // printing.
        string content = JsonUtility.ToJson(new Opzioni() {
            opzioniGrafiche = this.opzioniGrafiche,
			opzioniAudio = this.opzioniAudio,
			opzioniVarie = this.opzioniVarie
            },true);

        // Overwrites the file on every call; IO exceptions propagate to the setter that called it.
        File.WriteAllText(path, content);
    }

    public void CaricaImpostazioni()
    {
        string path = Application.persistentDataPath + "/Settings.json";

        // On first run the inspector values are written out as the defaults and kept in memory.
        if (!File.Exists(path))
        {
            SalvaImpostazioni();
            return;
        }

        string content = File.ReadAllText(path);
        // JsonUtility fills only the fields present in the file; the rest keep the values a new
        // Opzioni has.
        Opzioni settings = JsonUtility.FromJson<Opzioni>(content);

        // The loaded groups replace the references held here but are not pushed anywhere; Start
        // calls ApplicaImpostazioni next for that.
        opzioniGrafiche = settings.opzioniGrafiche;
		opzioniAudio = settings.opzioniAudio;
		opzioniVarie = settings.opzioniVarie;
    }
}
