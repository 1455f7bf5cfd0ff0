/*
 * Plays sound effects over a fixed pool of 2D AudioSource channels added to this object at Awake,
 * and holds the master, music and effects volume levels. Effect volume is scaled by the master and
 * SFX levels on each call, while music volume goes to the MasterAudio "Musiche" bus and to
 * MusicManager. If the requested channel is busy, the clip either moves to the first free channel
 * or is dropped, depending on waitForComplete and playOnEmptyChannel.
 */
using UnityEngine;
using MK.Toon.Tag;
using DarkTonic.MasterAudio;

public partial class AudioManager : Singleton<AudioManager>
{

    [Header("NUMERO CANALI GESTITI")]
    public int numeroCanali = 4;
    [Header("LIMITA IL NUMERO DI SUONI CONTEMPORANEI")]
    public bool limitaSuoniContemporanei;
    [EnableIf("limitaSuoniContemporanei", true)]
    public int maxSuoniContemporanei = 2;

    //_____________________________________________________________________________
    private AudioSource[] canali;
    private float volumeMaster = 1, volumeMusica = 1, volumeSFX = 1;

    //_______________________________________AWAKE
    public override void Awake()
    {
        base.Awake();

        // numeroCanali is read only here, so changing it after Awake does not resize the pool; any
        // channel index passed to Play must stay below it.
        canali = new AudioSource[numeroCanali];
        for (int i = 0; i < numeroCanali; i++)
        {
            AudioSource canale = gameObject.AddComponent<AudioSource>();
            canale.playOnAwake = false;
            canale.spatialBlend = 0;
            canali[i] = canale;
        }
    }
    //__________________________________________PLAY
    public void Play(AudioClip clip, 
    float pitch = 1, 
    float randomPitch = 0, 
    float volume = 1, 
    int channel = 0, 
    bool waitForComplete = false, 
    bool playOnEmptyChannel=true)
    {
        // For example, volume 0.8 with master 0.5 and SFX 1 plays at 0.4; the level is fixed when
        // the clip starts, so later volume changes do not reach sounds already playing.
        volume *= volumeMaster * volumeSFX;

        if (canali[channel].isPlaying)
        {
            if (!waitForComplete && playOnEmptyChannel)
            {
                // When every channel is busy, this cuts channel 0 and replays the clip there.
                FirstStopedChannel().Play(clip, pitch, randomPitch, volume, waitForComplete);
                return;
            }
            else
            {
                // If the channel is busy and either waitForComplete is set or playOnEmptyChannel
                // is off, the clip is dropped.
                return;
            }
        }
        else if(canali[channel].isPlaying==false)
        {
            canali[channel].Play(clip, pitch, randomPitch, volume, waitForComplete);
        }

    }

    public void Play(AudioClip[] arrayClip, 
    float pitch = 1,
    float randomPitch = 0, 
    float volume = 1, 
    int channel = 0,
    bool waitForComplete = false, 
    bool playOnEmptyChannel = true)
    {
        volume *= volumeMaster * volumeSFX;

        if (canali[channel].isPlaying)
        {
            if (!waitForComplete && playOnEmptyChannel)
            {
                FirstStopedChannel().Play(arrayClip, pitch, randomPitch, volume);
                return;
            }
            else
            {
                return;
            }
        }

        canali[channel].Play(arrayClip, pitch, randomPitch, volume);


    }

    #region PLAY OVERLOADS
    public void Play(AudioClip suono)
    {
        Play(suono, 1);
    }

    public void PlayWithRandomPitch(AudioClip suono)
    {
        Play(suono, 1, 0.1f);
    }

    /// <summary>
    /// The channels are 2D, so the position of the sound is not used.
    /// </summary>
    public void Play(AudioClip suono, Vector3 posizione)
    {
        Play(suono);
    }

    public void Play(AudioClip suono, Transform origine)
    {
        Play(suono);
    }
    #endregion

    #region VOLUMI
    /// <summary>
    /// The master volume scales both the music bus and the effects played on the channels.
    /// </summary>
    public void SetVolumeMasterGruppo(float volume)
    {
        volumeMaster = volume;
        // Reapplies the music volume so the bus picks up the new master level; effects pick it up
        // on their next Play.
        SetVolumeMusica(volumeMusica);
    }

    public void SetVolumeMusica(float volume)
    {
        volumeMusica = volume;
        MasterAudio.SetBusVolumeByName("Musiche", volumeMaster * volumeMusica);
        if (MusicManager.IsCreato) MusicManager.Instance.ImpostaVolumeMassimo(volumeMaster * volumeMusica);
    }

    public void SetVolumeSFX(float volume)
    {
        // Only stored here; the next Play call uses it as a factor.
        volumeSFX = volume;
    }
    #endregion


    /// <summary>
    /// The first channel not sounding; when every channel is busy, channel 0 is cut and reused.
    /// </summary>
    private AudioSource FirstStopedChannel()
    {
        for (int i = 0; i < canali.Length; i++)
        {
            if (!canali[i].isPlaying)
                return canali[i];
        }
        return canali[0];
    }

    public bool IsChannelPlaying(int canaleDaControllare) //ritorna true se qualcosa già suona
    {
        return canali[canaleDaControllare].isPlaying;
    }
}
