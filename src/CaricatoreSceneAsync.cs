/*
 * Follows a scene AsyncOperation frame by frame, copying its progress into progresso and into an
 * optional callback, then marks the scene as loaded. Scene activation can be held back and
 * released later through AttivaScena. A load is followed in one of two ways. Either the
 * constructor is given an operation the caller already started, or the caller runs
 * CoroutineCaricaScenaAsync as a coroutine, which starts the load itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CaricatoreSceneAsync
{
    private AsyncOperation operazioneAsincrona;
    public float progresso;
    private bool scenaCaricata = false;

    public bool ScenaCaricata
    {
        get { return scenaCaricata; }
    }

    /// <summary>
    /// This succeeds only while activation is still being held back. Once it has been released, the
    /// flag is true and any later call reports failure.
    /// </summary>
    public void AttivaScena(Action callbackSuccesso = null, Action callbackFallimento = null)
    {
        if (operazioneAsincrona != null && !operazioneAsincrona.allowSceneActivation)
        {
            operazioneAsincrona.allowSceneActivation = true;
            callbackSuccesso?.Invoke();
        }
        else callbackFallimento?.Invoke();
    }

    /// <summary>
    /// With this constructor there is no operation yet, so AttivaScena fails until
    /// CoroutineCaricaScenaAsync has been started.
    /// </summary>
    public CaricatoreSceneAsync() { }

    /// <summary>
    /// Follows a load the caller has already started, on the caller's coroutines.
    /// </summary>
    public CaricatoreSceneAsync(MonoBehaviour chiamante, AsyncOperation operazioneAsincrona, bool attivaScenaAlCompletamento = false, Action callbackOnCaricata = null, Action<float> callbackOnUpdate = null)
    {
        this.operazioneAsincrona = operazioneAsincrona;
        chiamante.StartCoroutine(CoroutineAttendiCaricamento(attivaScenaAlCompletamento, callbackOnCaricata, callbackOnUpdate));
    }

    public IEnumerator CoroutineCaricaScenaAsync(string nomeScena, bool attivaScenaAlCompletamento = false, bool additiva = false, Action callbackOnCaricata = null, Action<float> callbackOnUpdate = null)
    {
        operazioneAsincrona = SceneManager.LoadSceneAsync(nomeScena, additiva ? LoadSceneMode.Additive : LoadSceneMode.Single);
        yield return CoroutineAttendiCaricamento(attivaScenaAlCompletamento, callbackOnCaricata, callbackOnUpdate);
    }

    private IEnumerator CoroutineAttendiCaricamento(bool attivaScenaAlCompletamento, Action callbackOnCaricata, Action<float> callbackOnUpdate)
    {
        scenaCaricata = false;
        progresso = 0;
        operazioneAsincrona.allowSceneActivation = attivaScenaAlCompletamento;

        // Unity stops progress at 0.9 while scene activation is held back, so 0.9 is used as the
        // finish line. This way the loop also ends when activation is allowed.
        while (operazioneAsincrona.progress < 0.9f)
        {
            if (callbackOnUpdate != null)
                callbackOnUpdate(operazioneAsincrona.progress);

            progresso = operazioneAsincrona.progress;
            yield return null;
        }

        // Listeners receive 1 rather than the 0.9 where Unity stopped, so a progress bar fills
        // completely.
        if (callbackOnUpdate != null)
            callbackOnUpdate(1);

        progresso = 1;
        scenaCaricata = true;

        if (callbackOnCaricata != null)
            callbackOnCaricata();
    }

}
