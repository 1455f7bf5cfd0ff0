using UnityEngine;

/// <summary>
/// Lets a clip or clip array call Play directly. Every call goes through AudioManager.main, so an
/// instance must already exist.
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
        AudioManager.main.Play(arrayClip, pitch, randomPitch, volume, channel, waitForComplete, playOnEmptyChannel);
        
    }

    public static void Play(this AudioClip suono,
    float pitch = 1,
    float randomPitch = 0,
    float volume = 1,
    int channel = 0,
    bool waitForComplete = false,
    bool playOnEmptyChannel = true)
    {
        AudioManager.main.Play(suono, pitch, randomPitch, volume, channel, waitForComplete, playOnEmptyChannel);
        
    }
}
