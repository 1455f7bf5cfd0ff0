/*
 * Checks the EasyMobile runtime the game carries: RuntimeManager's one-time initialisation and its
 * install timestamp, the RuntimeHelper's main-thread queue and pause callbacks, and the Facebook
 * store bindings off device. Internal types and private members are reached by reflection on the
 * game's assembly. The private static initialised flag is cleared before and after the tests so
 * each starts uninitialised, and Dispose also turns Unity logging back on.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using EasyMobile;
using UnityEngine;
using Xunit;

namespace Gioco.Tests
{
    public class EasyMobileRuntimeTest : TestMotore
    {
        /// <summary>
        /// The assembly that holds RuntimeManager, used to look up internal types by name.
        /// </summary>
        static readonly Assembly gioco = typeof(RuntimeManager).Assembly;

        static void AzzeraRuntimeManager()
        {
            typeof(RuntimeManager).GetField("mIsInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        }

        public override void Dispose()
        {
            AzzeraRuntimeManager();
            Debug.unityLogger.logEnabled = true;
            base.Dispose();
        }

        [Fact]
        public void RuntimeManagerSiInizializzaUnaVoltaETieneLaDataDInstallazione()
        {
            AzzeraRuntimeManager();
            // Before any initialisation, the install timestamp is the Unix epoch in UTC.
            Assert.Equal(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc), RuntimeManager.GetAppInstallationTimestamp());

            var test = new GameObject("TestEasyMobile").AddComponent<TestEasyMobile>();
            // One step lets TestEasyMobile initialise the runtime, which also creates the
            // EasyMobile object.
            Motore.Passo();

            Assert.True(RuntimeManager.IsInitialized());
            Assert.True(GameObject.Find("EasyMobile") != null);
            DateTime installazione = RuntimeManager.GetAppInstallationTimestamp();
            Assert.True((DateTime.Now - installazione).TotalMinutes < 1);

            // A second initialisation, this time through EasyMobileProManager, must keep the
            // install time recorded by the first.
            AzzeraRuntimeManager();
            new GameObject("Proman").AddComponent<EasyMobileProManager>().Inizializza();
            Assert.True(EasyMobileProManager.Instance.isInizializzato);
            Assert.Equal(installazione, RuntimeManager.GetAppInstallationTimestamp());

            RuntimeManager.EnableUnityDebugLog(false);
            Assert.False(Debug.unityLogger.logEnabled);
        }

        [Fact]
        public void RuntimeHelperEsegueSulThreadPrincipaleEInoltraPausaEFocus()
        {
            Type helper = gioco.GetType("EasyMobile.Internal.RuntimeHelper");
            // The static methods are bound to delegates, so they can be called without the
            // internal type being known at compile time.
            var esegui = (Action<Action>)Delegate.CreateDelegate(typeof(Action<Action>), helper.GetMethod("RunOnMainThread"));
            var pausa = (Action<Action<bool>>)Delegate.CreateDelegate(typeof(Action<Action<bool>>), helper.GetMethod("AddPauseCallback"));

            var eventi = new List<string>();
            esegui(() => eventi.Add("coda"));
            pausa(p => eventi.Add("pausa " + p));
            // Nothing runs at queue time: the action runs on the next loop steps, and the pause
            // callback only when a pause arrives.
            Assert.Empty(eventi);

            Motore.Esegui(0.1f);
            Assert.Equal(new[] { "coda" }, eventi);

            var istanza = (MonoBehaviour)helper.GetProperty("Instance").GetValue(null);
            helper.GetMethod("OnApplicationPause", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(istanza, new object[] { true });
            // The callback received true, which bool formats as True.
            Assert.Equal("pausa True", eventi[1]);
        }

        [Fact]
        public void RuntimeHelperNonPerdeLeAzioniAccodateDaUnAltroThread()
        {
            Type helper = gioco.GetType("EasyMobile.Internal.RuntimeHelper");
            var esegui = (Action<Action>)Delegate.CreateDelegate(typeof(Action<Action>), helper.GetMethod("RunOnMainThread"));
            int eseguite = 0;
            esegui(() => eseguite++);

            // Two million actions are queued from another thread while the main thread keeps
            // stepping; counting the one queued before, 2,000,001 must run.
            var plugin = new System.Threading.Thread(() => { for (int i = 0; i < 2000000; i++) esegui(() => eseguite++); });
            plugin.Start();
            while (plugin.IsAlive)
                Motore.Passo();
            Motore.Esegui(0.1f);

            Assert.Equal(2000001, eseguite);
        }

        [Fact]
        public void NegozioFacebookUsabileFuoriDaiDispositivi()
        {
            Type tipo = gioco.GetType("UnityEngine.Purchasing.FacebookStoreBindings");
            // The second argument lets Activator use a non-public constructor.
            var negozio = (UnityEngine.Purchasing.Extension.INativeStore)Activator.CreateInstance(tipo, true);
            Assert.True((bool)tipo.GetMethod("Check").Invoke(negozio, null));
        }
    }
}
