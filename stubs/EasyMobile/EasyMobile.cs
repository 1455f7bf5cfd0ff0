// Stand-in for the parts of the EasyMobile plug-in that the game tree lacks (namespace EasyMobile and
// EasyMobile.Internal): base and data types of the plug-in files in the tree, the settings asset (EM_Settings,
// read from Resources like any asset), and the small services: in-app purchasing on the Purchasing stand-in's
// billing service (unpaid unless a test said otherwise), notifications and sharing that are recorded, not shown.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

namespace EasyMobile.Internal
{
    public static class AssemblyInfo
    {
        public const string ASSEMBLY_TITLE = "Easy Mobile/";
    }

    /// <summary>The plug-in's maths helpers; the game only names the type in a using alias.</summary>
    public static class Math { }
}

namespace EasyMobile.ManifestGenerator
{
    /// <summary>An element of the Android manifest that the editor's manifest generator writes.</summary>
    [Serializable]
    public class AndroidManifestElement { }
}

namespace EasyMobile
{
    /// <summary>An id that differs between iOS and Android.</summary>
    [Serializable]
    public abstract class CrossPlatformId
    {
        public abstract string IosId { get; }
        public abstract string AndroidId { get; }
    }

    /// <summary>A serializable string pair (Unity can't serialize KeyValuePair).</summary>
    [Serializable]
    public class StringStringKeyValuePair
    {
        [SerializeField] string key;
        [SerializeField] string value;

        public StringStringKeyValuePair(KeyValuePair<string, string> pair) { key = pair.Key; value = pair.Value; }

        public string Key { get { return key; } }
        public string Value { get { return value; } }
    }

    [Serializable]
    public class AndroidPermission { }

    [Serializable]
    public class iOSInfoPlistItem { }

    public interface IAndroidPermissionRequired
    {
        List<AndroidPermission> GetAndroidPermissions();
    }

    public interface IIOSInfoItemRequired
    {
        List<iOSInfoPlistItem> GetIOSInfoPlistKeys();
    }

    public interface IDeviceCamera { }

    public interface IDeviceGallery { }

    /// <summary>The device camera client (there is no camera here: nothing to call).</summary>
    public class CameraControl : IDeviceCamera { }

    /// <summary>The device gallery client (there is no gallery here: nothing to call).</summary>
    public class GalleryControl : IDeviceGallery { }

    /// <summary>
    /// The plug-in's settings asset, read from Resources/EM_Settings.json. Each service counts as enabled when
    /// its flag is set in the asset; the asset also holds each leaderboard's order, as the service is set up for it.
    /// </summary>
    public class EM_Settings : ScriptableObject
    {
        public const string ASSET_NAME = "EM_Settings";

        static EM_Settings istanza;

        static EM_Settings() { Motore.RegistraAzzeramento(() => istanza = null); }

        [SerializeField] bool isAdModuleEnable;
        [SerializeField] bool isIAPModuleEnable;
        [SerializeField] bool isGameServiceModuleEnable;
        [SerializeField] bool isNotificationModuleEnable;
        [SerializeField] bool isSharingModuleEnable;
        [SerializeField] Classifica[] classifiche;

        /// <summary>A leaderboard's id and order: ascending (crescente) when the lower score, a time, is the better.</summary>
        [Serializable]
        sealed class Classifica
        {
            public string id;
            public bool crescente;
        }

        /// <summary>The settings asset already loaded, without loading it (null before).</summary>
        public static EM_Settings InstanceNoAutoInit { get { return istanza ? istanza : null; } }

        public bool IsAnyAdEnabled { get { return isAdModuleEnable; } }
        public bool IsAnyBillingEnabled { get { return isIAPModuleEnable; } }
        public bool IsAnyGameServiceEnabled { get { return isGameServiceModuleEnable; } }
        public bool IsAnyNotificationEnabled { get { return isNotificationModuleEnable; } }
        public bool IsAnyMediaSharingEnabled { get { return isSharingModuleEnable; } }

        void OnEnable() { istanza = this; }

        /// <summary>Whether that leaderboard is set up in ascending order, the lower score ranking first.</summary>
        internal static bool IsCrescente(string leaderboardName)
        {
            EM_Settings impostazioni = istanza ? istanza : Resources.Load<EM_Settings>(ASSET_NAME);
            return impostazioni.classifiche != null && impostazioni.classifiche.Any(c => c.id == leaderboardName && c.crescente);
        }
    }

    /// <summary>In-app purchases through the Purchasing stand-in's billing service: unpaid unless a test set NegozioDiProva.RispostaPagata.</summary>
    public static class InAppPurchasing
    {
        static InAppPurchasing() { Motore.RegistraAzzeramento(() => { PurchaseCompleted = null; PurchaseFailed = null; }); }

        /// <summary>A purchase was paid (the product's id).</summary>
        public static event Action<string> PurchaseCompleted;

        /// <summary>A purchase failed (the product's id, the reason).</summary>
        public static event Action<string, string> PurchaseFailed;

        public static void PurchaseConsumable(string productId)
        {
            NegozioDiProva.AcquistaDiretto(productId, () => PurchaseCompleted?.Invoke(productId), motivo => PurchaseFailed?.Invoke(productId, motivo));
        }
    }

    [Serializable]
    public class NotificationContent
    {
        public string title;
        public string body;
    }

    /// <summary>Local notifications: a scheduled one is recorded (Programmate) and shown to nobody.</summary>
    public static class Notifications
    {
        /// <summary>A notification waiting for its time.</summary>
        public sealed class Programmata
        {
            public string Id { get; internal set; }
            public DateTime Quando { get; internal set; }
            public NotificationContent Contenuto { get; internal set; }
        }

        static readonly List<Programmata> programmate = new List<Programmata>();
        static int ultimoId;

        static Notifications() { Motore.RegistraAzzeramento(() => { programmate.Clear(); ultimoId = 0; }); }

        /// <summary>Host/test side: the notifications scheduled and not cancelled, in order.</summary>
        public static IReadOnlyList<Programmata> Programmate { get { return programmate; } }

        /// <summary>Schedules a notification for the given local time; returns its id.</summary>
        public static string ScheduleLocalNotification(DateTime triggerDate, NotificationContent content)
        {
            var p = new Programmata { Id = (++ultimoId).ToString(), Quando = triggerDate, Contenuto = content };
            programmate.Add(p);
            Debug.Log("Notifications stand-in: '" + content?.title + "' scheduled for " + triggerDate.ToString("u") + " (id " + p.Id + ")");
            return p.Id;
        }

        public static void CancelPendingLocalNotification(string id) { programmate.RemoveAll(p => p.Id == id); }

        public static void CancelAllPendingLocalNotifications() { programmate.Clear(); }
    }

    /// <summary>The native share sheet: a share is logged and recorded (Condivisioni), nothing opens.</summary>
    public static class Sharing
    {
        static readonly List<string> condivisioni = new List<string>();

        static Sharing() { Motore.RegistraAzzeramento(() => condivisioni.Clear()); }

        /// <summary>Host/test side: the paths of the images shared so far.</summary>
        public static IReadOnlyList<string> Condivisioni { get { return condivisioni; } }

        public static void ShareImage(string imagePath, string message, string subject = "")
        {
            condivisioni.Add(imagePath);
            Debug.Log("Sharing stand-in: share " + imagePath + " \"" + message + "\"");
        }
    }
}
