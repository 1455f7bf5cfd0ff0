// Stand-in for Unity Ads 3.x (UnityEngine.Advertisements): an ad service that is ready once initialised (a
// frame after Initialize); a shown ad starts on the next frame and finishes (ShowResult.Finished) after
// DurataAnnuncio seconds of unscaled time, and the listeners hear both. No ad is drawn. The test side can make
// the next show fail or be skipped (EsitoProssimoAnnuncio); Motore.Azzera puts the service back uninitialised.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public interface IUnityAdsListener
    {
        void OnUnityAdsReady(string placementId);
        void OnUnityAdsDidError(string message);
        void OnUnityAdsDidStart(string placementId);
        void OnUnityAdsDidFinish(string placementId, ShowResult showResult);
    }

    public static class Advertisement
    {
        static readonly List<IUnityAdsListener> ascoltatori = new List<IUnityAdsListener>();
        static readonly List<string> mostrati = new List<string>();
        static bool inInizializzazione;
        static string inCorso;

        static Advertisement()
        {
            Motore.RegistraAzzeramento(() =>
            {
                ascoltatori.Clear(); mostrati.Clear();
                isInitialized = inInizializzazione = false; inCorso = null;
                EsitoProssimoAnnuncio = null; DurataAnnuncio = 1f;
            });
        }

        /// <summary>Test side: the answer of the next Show only (Failed or Skipped to test those paths); then back to Finished.</summary>
        public static ShowResult? EsitoProssimoAnnuncio { get; set; }

        /// <summary>Host side: how long a shown ad lasts, in seconds of unscaled time.</summary>
        public static float DurataAnnuncio { get; set; } = 1f;

        /// <summary>The placements shown so far, in order.</summary>
        public static IReadOnlyList<string> AnnunciMostrati { get { return mostrati; } }

        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            if (isInitialized || inInizializzazione) return;
            inInizializzazione = true;
            Debug.Log("Ads stand-in: initialising game " + gameId + (testMode ? " in test mode" : ""));
            Differiti.TraFrame(2, () => { inInizializzazione = false; isInitialized = true; });
        }

        public static bool IsReady() { return isInitialized && inCorso == null; }
        public static bool IsReady(string placementId) { return IsReady(); }

        public static void AddListener(IUnityAdsListener listener) { if (listener != null && !ascoltatori.Contains(listener)) ascoltatori.Add(listener); }

        public static void Show(string placementId)
        {
            ShowResult esito = EsitoProssimoAnnuncio ?? ShowResult.Finished;
            EsitoProssimoAnnuncio = null;
            if (!IsReady())
            {
                string motivo = !isInitialized ? "Unity Ads is not initialized" : "an ad is already showing";
                Differiti.TraFrame(2, () => { Avvisa(l => l.OnUnityAdsDidError(motivo)); Avvisa(l => l.OnUnityAdsDidFinish(placementId, ShowResult.Failed)); });
                return;
            }
            mostrati.Add(placementId);
            if (esito == ShowResult.Failed)
            {
                Differiti.TraFrame(2, () => { Avvisa(l => l.OnUnityAdsDidError("Ad " + placementId + " failed to show")); Avvisa(l => l.OnUnityAdsDidFinish(placementId, ShowResult.Failed)); });
                return;
            }
            inCorso = placementId;
            Debug.Log("Ads stand-in: showing " + placementId);
            Differiti.TraFrame(2, () =>
            {
                Avvisa(l => l.OnUnityAdsDidStart(placementId));
                Differiti.TraSecondi(esito == ShowResult.Skipped ? DurataAnnuncio / 2f : DurataAnnuncio, () =>
                {
                    inCorso = null;
                    Avvisa(l => l.OnUnityAdsDidFinish(placementId, esito));
                });
            });
        }

        static void Avvisa(System.Action<IUnityAdsListener> messaggio)
        {
            foreach (IUnityAdsListener l in ascoltatori.ToList())
                if (!(l is Object o) || o) Differiti.Esegui(() => messaggio(l));
        }
    }
}
