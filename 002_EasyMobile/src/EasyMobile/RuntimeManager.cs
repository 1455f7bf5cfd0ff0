using System;
using UnityEngine;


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
        }

        // Determines if the RuntimeManager has been initialized.
        public static bool IsInitialized()
        {
            return false;
        }

        // Gets the approximated App installation timestamp.
        public static DateTime GetAppInstallationTimestamp()
        {
            return new DateTime();
        }

        public static void EnableUnityDebugLog(bool isEnabled)
        {

        }

        private static void Configure(GameObject go)
        {
        }
    }
}
