using MoreMountains.NiceVibrations;
using System.Collections;
using UnityEngine;

public class VibrationManager : SingletonIstanziabile<VibrationManager>
{
    public bool vibrazioneAttiva;
    public bool debugAttivo;

    bool isVibrating = false;

    public bool IsVibrating()
    {
        return isVibrating;
    }
    void Start()
    {
        if (debugAttivo)
            DebugVibratore.MostraPannelloDebug();
    }
    public void Vibra(long millisecondi, bool waitForComplete = true, long millisecondiDiPausa = 0)
    {
        if (!vibrazioneAttiva)
            return;
        
#if UNITY_EDITOR || UNITY_IOS || UNITY_ANDROID
        if (waitForComplete == false)
        {
            MMVibrationManager.Haptic(HapticTypes.Selection);
            isVibrating = false;
        }
        else
        {
            if (!isVibrating)
            {
                StartCoroutine(CoroutineVibrazioneInCorso(millisecondi + millisecondiDiPausa));
            }
        }
#endif
    }
    public void VibraLight(bool waitForComplete = true, long millisecondiDiPausa = 0)
    {
        if (!vibrazioneAttiva)
            return;

#if UNITY_EDITOR || UNITY_IOS || UNITY_ANDROID
        if (waitForComplete == false)
        {
            MMVibrationManager.Haptic(HapticTypes.LightImpact);
            isVibrating = false;
        }
        else
        {
            if (!isVibrating)
                StartCoroutine(CoroutineVibrazioneInCorso(280 + millisecondiDiPausa, HapticTypes.LightImpact));
        }
#endif
    }
    public void VibraMedium(bool waitForComplete = true, long millisecondiDiPausa = 0)
    {
        if (!vibrazioneAttiva)
            return;
#if UNITY_EDITOR || UNITY_IOS || UNITY_ANDROID
        if (waitForComplete == false)
        {
            MMVibrationManager.Haptic(HapticTypes.MediumImpact);
            isVibrating = false;
        }
        else
        {
            if (!isVibrating)
                StartCoroutine(CoroutineVibrazioneInCorso(420 + millisecondiDiPausa, HapticTypes.MediumImpact));
        }
#endif
    }
    public void VibraHeavy(bool waitForComplete = true, long millisecondiDiPausa = 0)
    {
        if (!vibrazioneAttiva)
            return;
#if UNITY_EDITOR || UNITY_IOS || UNITY_ANDROID
        if (waitForComplete == false)
        {
            MMVibrationManager.Haptic(HapticTypes.HeavyImpact);
            isVibrating = false;
        }
        else
        {
            if (!isVibrating)
                StartCoroutine(CoroutineVibrazioneInCorso(200 + millisecondiDiPausa, HapticTypes.HeavyImpact));
        }
#endif
    }

    public void SetVibrazioneAttiva(bool valore)
    {
        vibrazioneAttiva = valore;
    }

    /// <summary>
    /// The short vibration of the player's moves: 0 light, 1 medium, any other value heavy.
    /// </summary>
    public void VibrazioneBreve(int intensita)
    {
        switch (intensita)
        {
            case 0: VibraLight(false); break;
            case 1: VibraMedium(false); break;
            default: VibraHeavy(false); break;
        }
    }

    IEnumerator CoroutineVibrazioneInCorso(long millisecondi, HapticTypes tipo = HapticTypes.Selection)
    {
        isVibrating = true;
        MMVibrationManager.Haptic(tipo);
        yield return new WaitForSeconds(millisecondi / 1000.0f);
        isVibrating = false;
    }
}
