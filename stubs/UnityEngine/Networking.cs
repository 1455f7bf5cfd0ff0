// Stand-in for Unity's web requests (UnityWebRequestModule: UnityEngine.Networking.UnityWebRequest and the
// old UnityEngine.WWW / WWWForm). Requests really go out through .NET's HttpClient to the address the caller
// gives (the stand-in itself names none); the HTTP call runs as a Task and the frame loop marks the request
// done on the first frame end after the task has finished (a coroutine waiting on it resumes a frame later);
// while a request is out, each frame lasts at least its real length, so game time follows the network's.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>Deferred work of the service stand-ins, run at frame ends by the engine loop (never from another thread).</summary>
    internal static class Differiti
    {
        /// <summary>Runs the action at the end of the frame that comes <paramref name="frame"/> frame ends from now (1 = this frame's end).</summary>
        internal static void TraFrame(int frame, Action azione)
        {
            Motore.AllaFineDelFrame(() => { if (frame <= 1) Esegui(azione); else TraFrame(frame - 1, azione); });
        }

        /// <summary>Checks the condition at each frame end and runs the action at the first one where it holds.</summary>
        internal static void Quando(Func<bool> condizione, Action azione)
        {
            Motore.AllaFineDelFrame(() => { if (condizione()) Esegui(azione); else Quando(condizione, azione); });
        }

        /// <summary>Runs the action after the given seconds of unscaled time.</summary>
        internal static void TraSecondi(float secondi, Action azione)
        {
            float fine = Time.unscaledTime + secondi;
            Quando(() => Time.unscaledTime >= fine - 1e-5f, azione);
        }

        /// <summary>A callback into game code that throws is logged, as Unity logs it, and the loop goes on.</summary>
        internal static void Esegui(Action azione)
        {
            try { azione(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    /// <summary>What one HTTP exchange gave back: status code (0 without an answer), body and error text.</summary>
    internal sealed class RispostaHttp
    {
        internal long codice;
        internal byte[] corpo = new byte[0];
        internal string errore;
        internal bool erroreDiRete;

        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        /// <summary>Sends the request; a timeout of 0 or less waits for as long as the answer takes.</summary>
        internal static async Task<RispostaHttp> Invia(HttpMethod metodo, string url, HttpContent contenuto, int timeoutSecondi, CancellationToken annulla)
        {
            var r = new RispostaHttp();
            using (var limite = CancellationTokenSource.CreateLinkedTokenSource(annulla))
            {
                if (timeoutSecondi > 0) limite.CancelAfter(TimeSpan.FromSeconds(timeoutSecondi));
                try
                {
                    using (var richiesta = new HttpRequestMessage(metodo, url) { Content = contenuto })
                    {
                        using (HttpResponseMessage risposta = await client.SendAsync(richiesta, limite.Token).ConfigureAwait(false))
                        {
                            r.codice = (long)risposta.StatusCode;
                            r.corpo = await risposta.Content.ReadAsByteArrayAsync(limite.Token).ConfigureAwait(false);
                            if (r.codice >= 400) r.errore = "HTTP/1.1 " + r.codice + " " + risposta.ReasonPhrase;
                        }
                    }
                }
                catch (OperationCanceledException) { r.erroreDiRete = true; r.errore = annulla.IsCancellationRequested ? "Request aborted" : "Request timeout"; }
                catch (HttpRequestException e) when (e.InnerException is SocketException s && s.SocketErrorCode == SocketError.HostNotFound) { r.erroreDiRete = true; r.errore = "Cannot resolve destination host"; }
                catch (HttpRequestException) { r.erroreDiRete = true; r.errore = "Cannot connect to destination host"; }
                catch (Exception e) when (e is InvalidOperationException || e is UriFormatException || e is NotSupportedException) { r.erroreDiRete = true; r.errore = "Malformed URL: " + e.Message; }
                catch (Exception e) { r.erroreDiRete = true; r.errore = e.Message; }
            }
            return r;
        }

        /// <summary>
        /// Checked at each frame end while a request is out: waits for the answer up to one frame's length of
        /// real time, so that frames pass at the real pace while the game waits on the network (as on a device).
        /// </summary>
        internal static bool Arrivata(Task<RispostaHttp> compito) { return compito.Wait(TimeSpan.FromSeconds(Motore.DurataFrame)); }
    }

    /// <summary>Form fields sent URL-encoded in a POST.</summary>
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> campi = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { campi.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
    }

    /// <summary>The old request object: a GET, or a POST of the form when one is given; isDone once answered.</summary>
    public class WWW : IDisposable
    {
        readonly CancellationTokenSource annulla = new CancellationTokenSource();
        RispostaHttp risposta;

        public WWW(string url) : this(url, (WWWForm)null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            HttpContent corpo = form == null ? null : new FormUrlEncodedContent(form.campi);
            Task<RispostaHttp> compito = RispostaHttp.Invia(form == null ? HttpMethod.Get : HttpMethod.Post, url, corpo, 0, annulla.Token);
            Differiti.Quando(() => RispostaHttp.Arrivata(compito), () => risposta = compito.Result);
        }

        public string url { get; }
        public bool isDone { get { return risposta != null; } }
        /// <summary>Null when the answer came with a success status.</summary>
        public string error { get { return risposta == null ? null : risposta.erroreDiRete ? risposta.errore : risposta.codice >= 400 ? risposta.codice + " " + ((HttpStatusCode)risposta.codice) : null; } }
        public string text { get { return risposta == null ? "" : Encoding.UTF8.GetString(risposta.corpo); } }

        public void Dispose() { if (risposta == null) annulla.Cancel(); }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal byte[] dati;

        /// <summary>The body received, decoded as UTF-8 (null until the request is done).</summary>
        public string text { get { return dati == null ? null : Encoding.UTF8.GetString(dati); } }

        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    /// <summary>What SendWebRequest hands back to yield on: done on the frame end after the answer has arrived.</summary>
    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        readonly CancellationTokenSource annulla = new CancellationTokenSource();
        RispostaHttp risposta;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() }; }

        public string url { get; set; }
        public string method { get; set; }
        /// <summary>Seconds before the request is given up; 0 waits without limit.</summary>
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isDone { get { return risposta != null; } }
        public bool isNetworkError { get { return risposta != null && risposta.erroreDiRete; } }
        public bool isHttpError { get { return risposta != null && !risposta.erroreDiRete && risposta.codice >= 400; } }
        public string error { get { return risposta == null ? null : risposta.errore; } }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            Task<RispostaHttp> compito = RispostaHttp.Invia(new HttpMethod(method), url, null, timeout, annulla.Token);
            Differiti.Quando(() => RispostaHttp.Arrivata(compito), () =>
            {
                risposta = compito.Result;
                if (downloadHandler != null) downloadHandler.dati = risposta.corpo;
                op.Completa();
            });
            return op;
        }

        public void Dispose()
        {
            if (risposta == null) annulla.Cancel();
            downloadHandler?.Dispose();
        }
    }
}
