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
                StartCoroutine(CoroutineVibrazioneInCorso(280 + millisecondiDiPausa));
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
                StartCoroutine(CoroutineVibrazioneInCorso(420 + millisecondiDiPausa));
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
                StartCoroutine(CoroutineVibrazioneInCorso(200 + millisecondiDiPausa));
        }
#endif
    }

    public void SetVibrazioneAttiva(bool valore)
    {
        vibrazioneAttiva = valore;
    }

    IEnumerator CoroutineVibrazioneInCorso(long millisecondi)
    {
        isVibrating = true;
        MMVibrationManager.Haptic(HapticTypes.Selection);
        yield return new WaitForSeconds(((float)millisecondi) / 1000.0f);
        isVibrating = false;
    }
}
