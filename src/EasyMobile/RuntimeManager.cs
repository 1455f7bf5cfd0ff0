using System;
using UnityEngine;
using EasyMobile.Internal;


namespace EasyMobile
{
    /// <summary>
    /// Static so every caller shares one copy of the runtime state; no instance is ever created,
    /// and fields keep their values for the app's lifetime.
    /// </summary>
    public static class RuntimeManager
    {

        //
        // CONSTS
        //
        private const string APP_INSTALLATION_TIMESTAMP_PPKEY = "EM_APP_INSTALLATION_TIMESTAMP";

        private static bool mIsInitialized = false;

        //
        // METHODS
        //
        public static void Init()
        {
            if (mIsInitialized)
            {
                Debug.Log("RuntimeManager.Init: Easy Mobile is already initialized. Ignoring this call.");
                return;
            }

            if (!Application.isPlaying)
                return;

            // Initialize the runtime helper
            RuntimeHelper.Init();

            // Add the object that holds the runtime of Easy Mobile
            var go = new GameObject("EasyMobile");
            Configure(go);

            // Store the timestamp of the *first* init, a rough approximation of the installation time.
            if (StorageUtil.GetTime(APP_INSTALLATION_TIMESTAMP_PPKEY, UnixEpoch) == UnixEpoch)
                StorageUtil.SetTime(APP_INSTALLATION_TIMESTAMP_PPKEY, DateTime.Now);

            mIsInitialized = true;
            Debug.Log("Easy Mobile runtime has been initialized.");
        }

        // Determines if the RuntimeManager has been initialized.
        public static bool IsInitialized()
        {
            return mIsInitialized;
        }

        // Gets the approximated App installation timestamp.
        public static DateTime GetAppInstallationTimestamp()
        {
            return StorageUtil.GetTime(APP_INSTALLATION_TIMESTAMP_PPKEY, UnixEpoch);
        }

        public static void EnableUnityDebugLog(bool isEnabled)
        {
            Debug.unityLogger.logEnabled = isEnabled;
        }

        private static void Configure(GameObject go)
        {
            // The runtime object lives as long as the app
            UnityEngine.Object.DontDestroyOnLoad(go);
        }

        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    }
}
