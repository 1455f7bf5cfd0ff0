using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.Events;
using UnityEngine.Networking;

/// <summary>
/// Coroutines start only through scriptPadre, given to the constructor by the script that owns the
/// manager. The is* flags are plain bools shared by all calls of the same kind.
/// </summary>
public class NetworkManager
{
    /// <summary>
    /// Script padre dal quale far partire le coroutine. Potrebbe anche essere null, nel caso in cui la funzione chiamata per fare partire le coroutine sia chiamata da un singleton istanziabile
    /// </summary>
    private MonoBehaviour scriptPadre;

    /// <summary>
    /// True quando il gioco è connesso a internet
    /// </summary>
    public bool connesso = false;

    /// <summary>
    /// True mentre controlla il la connessione ad internet, la coroutine CheckConnectionCoroutine è ancora in esecuzione
    /// </summary>
    public bool isCheckingConnection = false;

    /// <summary>
    /// True mentre sta scaricando un valore, la coroutine ScaricaValoreCoroutine è ancora in esecuzione
    /// </summary>
    public bool isScaricandoValore = false;

    /// <summary>
    /// True mentre sta caricando un valore, la coroutine CaricaValoreCoroutine è ancora in esecuzione
    /// </summary>
    public bool isCaricandoValore = false;

    public NetworkManager(MonoBehaviour scriptPadre) {
        this.scriptPadre = scriptPadre;
    }

    /// <summary>
    /// Controlla la connessione ad internet
    /// </summary>
    /// <param name="callbackSuccesso">Evento chiamato quando la connesione avviene con successo</param>
    /// <param name="callbackFallimento">Evento che viene chiamato se la connessione fallisce</param>
    /// <param name="tempoTimeOut">Tempo massimo di attesa</param>
    public void CheckConnection(Action callbackSuccesso = null, Action callbackFallimento = null, int tempoTimeOut = 20, string urlDaTestare = "https://games-host.example/Games/ConnectionTest.txt", bool debug = true) {
        // A check requested while another is running is dropped entirely, so the callbacks of that
        // second call never fire.
        if (isCheckingConnection) {
            return;
        }

        if(scriptPadre != null) {
            scriptPadre.StartCoroutine(CheckConnectionCoroutine(callbackSuccesso, callbackFallimento, tempoTimeOut, urlDaTestare, debug));
        }
        else {
            Debug.Log("Connessione con NULL");
        }
    }

    /// <summary>
    /// Can also be started directly with StartCoroutine; it sets and clears isCheckingConnection
    /// itself.
    /// </summary>
    public IEnumerator CheckConnectionCoroutine(Action callbackSuccesso = null, Action callbackFallimento = null, int tempoTimeOut = 20, string urlDaTestare = "https://games-host.example/Games/ConnectionTest.txt", bool debug = true) {
        isCheckingConnection = true;

        UnityWebRequest www = UnityWebRequest.Get(urlDaTestare);
        DownloadHandlerBuffer dH = new DownloadHandlerBuffer();
        www.downloadHandler = dH;
        // Seconds; for UnityWebRequest a value of 0 means no limit.
        www.timeout = tempoTimeOut;
        yield return www.SendWebRequest();
        
        // An HTTP error status counts as a failure just like a network error, so a missing test
        // file also makes connesso false.
        if (www.isHttpError || www.isNetworkError) {
            Debug.Log(www.error);

            connesso = false;
            if(debug) {
                // The report is logged before callbackFallimento, only when debug is true.
                Debug.LogWarning("Errore 47: Connessione assente");
            }

            if (callbackFallimento != null) {
                callbackFallimento();
            }
        } else {
            connesso = true;
            if (callbackSuccesso != null) {
                callbackSuccesso();
            }
        }
        // Cleared only after the callback returns; if a callback throws, the flag stays true and
        // later CheckConnection calls return immediately.
        isCheckingConnection = false;
    }

    public void ScaricaValore(string urlFileTXT, UnityEventStringa callbackSuccesso = null, UnityEventStringa callbackFallimento = null, int tempoTimeOut = 20) {
        if (scriptPadre != null) scriptPadre.StartCoroutine(ScaricaValoreCoroutine(urlFileTXT, callbackSuccesso, callbackFallimento, tempoTimeOut));
    }

    public void ScaricaValore(string urlFileTXT) {
        // No-op callbacks with a 5 second timeout, so the downloaded text is discarded.
        if (scriptPadre != null) scriptPadre.StartCoroutine(ScaricaValoreCoroutine(urlFileTXT, stringa => { }, stringa => { }, 5));
    }

    public void ScaricaValore(string urlFileTXT, System.Action<string> callbackSuccesso = null, System.Action<string> callbackFallimento = null, int tempoTimeOut = 20) {
        if (scriptPadre != null) scriptPadre.StartCoroutine(ScaricaValoreCoroutine(urlFileTXT, callbackSuccesso, callbackFallimento, tempoTimeOut));
    }

    public IEnumerator ScaricaValoreCoroutine(string urlFileTXT, System.Action<string> callbackSuccesso = null, System.Action<string> callbackFallimento = null, int tempoTimeOut = 20) {
        // A single flag for all downloads: with overlapping downloads, the first one to finish
        // sets it back to false.
        isScaricandoValore = true;
        string risposta = "";

        using (UnityWebRequest webRequest = UnityWebRequest.Get(urlFileTXT)) {
            // Request and wait for the desired page.
            webRequest.timeout = tempoTimeOut;
            yield return webRequest.SendWebRequest();

            if (webRequest.isNetworkError || webRequest.isHttpError) {
                Debug.LogWarning(webRequest.error);

                // The failure callback always receives an empty string; the error text only goes
                // to the log.
                if (callbackFallimento != null) callbackFallimento(risposta);
            }
            else {
                if (callbackSuccesso != null) callbackSuccesso(webRequest.downloadHandler.text);
            }
        }
        isScaricandoValore = false;
        yield return null;
    }

    /// <summary>
    /// Scarica un valore da un file online
    /// </summary>
    /// <param name="urlFileTXT">Percorso completo del file dove è presente il valore</param>
    /// <param name="callbackSuccesso">Evento che viene chiamato quando il download avviene con successo, restituisce l'output</param>
    /// <param name="callbackFallimento">Evento che viene chiamato quando il download fallisce, restituisce l'output</param>
    /// <param name="tempoTimeOut">Il numero di secondi dopo il quale il download viene interrotto, se viene passoto 0 non ci sarà limite di tempo</param>
    public IEnumerator ScaricaValoreCoroutine(string urlFileTXT, UnityEventStringa callbackSuccesso = null, UnityEventStringa callbackFallimento = null, int tempoTimeOut = 20) {
        isScaricandoValore = true;
        string risposta = "";

        using (UnityWebRequest webRequest = UnityWebRequest.Get(urlFileTXT)) {
            // Request and wait for the desired page.
            webRequest.timeout = tempoTimeOut;
            yield return webRequest.SendWebRequest();

            if (webRequest.isNetworkError || webRequest.isHttpError) {
                Debug.Log(webRequest.error);

                // As in the other overload, failure passes an empty string, not webRequest.error.
                if (callbackFallimento != null) callbackFallimento.Invoke(risposta);
            }
            else {
                if (callbackSuccesso != null) callbackSuccesso.Invoke(webRequest.downloadHandler.text);
            }
        }
        isScaricandoValore = false;
        yield return null;
    }

    /// <summary>
    /// Carica un valore su un url
    /// </summary>
    /// <param name="urlDoveCaricare">URL presente sul web server</param>
    /// <param name="valoreDaCaricare">Valore da caricare</param>
    public void CaricaValore(string urlDoveCaricare, string valoreDaCaricare) {
        WWWForm formDaCaricare = new WWWForm();
        // The server reads the value from the form field named "valore".
        formDaCaricare.AddField("valore", valoreDaCaricare);
        // The cast picks the Action<string> overload; a bare null would match both callback types.
        CaricaValore(urlDoveCaricare, formDaCaricare, (System.Action<string>)null);
    }

    private void AzioneVuota() {

    }

    public void CaricaValore(string urlDoveCaricare, string valoreDaCaricare, UnityEventStringa callbackSuccesso = null, UnityEventStringa callbackFallimento = null, int tempoTimeOut = 20) {
        WWWForm formDaCaricare = new WWWForm();
        formDaCaricare.AddField("valore", valoreDaCaricare);
        CaricaValore(urlDoveCaricare, formDaCaricare: formDaCaricare, callbackSuccesso: callbackSuccesso, callbackFallimento: callbackFallimento, tempoTimeOut : tempoTimeOut);
    }

    public void CaricaValore(string urlDoveCaricare, WWWForm formDaCaricare, UnityEventStringa callbackSuccesso = null, UnityEventStringa callbackFallimento = null, int tempoTimeOut = 20) {
        if (scriptPadre != null) scriptPadre.StartCoroutine(CaricaValoreCoroutine(urlDoveCaricare, formDaCaricare, callbackSuccesso, callbackFallimento, tempoTimeOut));
    }

    public void CaricaValore(string urlDoveCaricare, string valoreDaCaricare, System.Action<string> callbackSuccesso = null, System.Action<string> callbackFallimento = null, int tempoTimeOut = 20) {
        WWWForm formDaCaricare = new WWWForm();
        formDaCaricare.AddField("valore", valoreDaCaricare);
        CaricaValore(urlDoveCaricare, formDaCaricare: formDaCaricare, callbackSuccesso: callbackSuccesso, callbackFallimento: callbackFallimento, tempoTimeOut: tempoTimeOut);
    }

    public void CaricaValore(string urlDoveCaricare, WWWForm formDaCaricare, System.Action<string> callbackSuccesso = null, System.Action<string> callbackFallimento = null, int tempoTimeOut = 20) {
        if (scriptPadre != null) scriptPadre.StartCoroutine(CaricaValoreCoroutine(urlDoveCaricare, formDaCaricare, callbackSuccesso, callbackFallimento, tempoTimeOut));
    }

    public IEnumerator CaricaValoreCoroutine(string urlDoveCaricare, WWWForm formDaCaricare, System.Action<string> callbackSuccesso = null, System.Action<string> callbackFallimento = null, int tempoTimeOut = 20) {
        isCaricandoValore = true;
        string risposta = "";

        // Uses WWW with a hand-made timeout loop instead of UnityWebRequest.timeout.
        using (WWW www = new WWW(url: urlDoveCaricare, form: formDaCaricare)) {
            float inizio = Time.time;
            // tempoTimeOut <= 0 means no limit. Example: inizio 10 and tempoTimeOut 20 time out
            // once Time.time exceeds 30. Time.time follows timeScale, so the wait stretches when
            // the game is slowed or paused.
            bool timeOut = !(Time.time <= (inizio + tempoTimeOut) || tempoTimeOut <= 0);

            // Wait until download is done.
            while (!www.isDone && !timeOut) {
                yield return null;
                timeOut = !(Time.time <= (inizio + tempoTimeOut) || tempoTimeOut <= 0);
            }

            if (!timeOut) {
                if (www.error != null) {
                    // Unlike the download, an upload failure passes the error text to the
                    // callback.
                    risposta = www.error;

                    if (callbackFallimento != null) {
                        callbackFallimento(risposta);
                    }
                }
                else {
                    risposta = www.text;

                    if (callbackSuccesso != null) {
                        callbackSuccesso(risposta);
                    }
                }
            }
            else {
                // On timeout the callback gets the literal "TimeOut", and the request is disposed
                // when the using block ends.
                risposta = "TimeOut";
                if (callbackFallimento != null) {
                    callbackFallimento("TimeOut");
                }
            }
        }

        isCaricandoValore = false;
    }

    /// <summary>
    /// Same logic as the Action&lt;string&gt; version, invoking UnityEvents instead.
    /// </summary>
    public IEnumerator CaricaValoreCoroutine(string urlDoveCaricare, WWWForm formDaCaricare, UnityEventStringa callbackSuccesso = null, UnityEventStringa callbackFallimento = null, int tempoTimeOut = 20) {
        isCaricandoValore = true;
        string risposta = "";

        using (WWW www = new WWW(url: urlDoveCaricare, form: formDaCaricare)) {
            float inizio = Time.time;
            bool timeOut = !(Time.time <= (inizio + tempoTimeOut) || tempoTimeOut <= 0);

            // Wait until download is done.
            while (!www.isDone && !timeOut) {
                yield return null;
                timeOut = !(Time.time <= (inizio + tempoTimeOut) || tempoTimeOut <= 0);
            }

            if (!timeOut) {
                if (www.error != null) {
                    risposta = www.error;

                    if (callbackFallimento != null) {
                        callbackFallimento.Invoke(risposta);
                    }
                } else {
                    risposta = www.text;

                    if (callbackSuccesso != null) {
                        callbackSuccesso.Invoke(risposta);
                    }
                }
            }
            else {
                risposta = "TimeOut";
                if (callbackFallimento != null) {
                    callbackFallimento.Invoke("TimeOut");
                }
            }
        }

        isCaricandoValore = false;
    }
}
