using UnityEngine;

/// <summary>
/// Lets a clip or clip array call Play directly. Every call goes through AudioManager.Instance, so an
/// instance must already exist. The AudioSource overloads are what AudioManager plays its channels with.
/// </summary>
public static class AudioManagerExtensionMethod
{
    public static void Play(this AudioClip[] arrayClip,
    float pitch = 1,
    float randomPitch = 0,
    float volume = 1,
    int channel = 0,
    bool waitForComplete = false,
    bool playOnEmptyChannel = true)
    {
        AudioManager.Instance.Play(arrayClip, pitch, randomPitch, volume, channel, waitForComplete, playOnEmptyChannel);
        
    }

    public static void Play(this AudioClip suono,
    float pitch = 1,
    float randomPitch = 0,
    float volume = 1,
    int channel = 0,
    bool waitForComplete = false,
    bool playOnEmptyChannel = true)
    {
        AudioManager.Instance.Play(suono, pitch, randomPitch, volume, channel, waitForComplete, playOnEmptyChannel);
        
    }

    /// <summary>
    /// Plays the clip on this source with a pitch spread of ±randomPitch; with waitForComplete a
    /// source still sounding is left alone.
    /// </summary>
    public static void Play(this AudioSource canale, AudioClip suono, float pitch, float randomPitch, float volume, bool waitForComplete)
    {
        if (waitForComplete && canale.isPlaying)
            return;
        canale.clip = suono;
        canale.pitch = pitch + Random.Range(-randomPitch, randomPitch);
        canale.volume = volume;
        canale.Play();
    }

    /// <summary>
    /// Plays a clip picked at random from the array.
    /// </summary>
    public static void Play(this AudioSource canale, AudioClip[] arrayClip, float pitch, float randomPitch, float volume)
    {
        canale.Play(arrayClip[Random.Range(0, arrayClip.Length)], pitch, randomPitch, volume, false);
    }
}
