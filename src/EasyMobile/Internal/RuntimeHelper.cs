using System;
using System.Timers;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using UnityEngine;
using System.Linq;

namespace EasyMobile.Internal
{
    [AddComponentMenu(AssemblyInfo.ASSEMBLY_TITLE + "Runtime Helper (DO NOT ADD)")]
    internal class RuntimeHelper : MonoBehaviour
    {
        private static RuntimeHelper mInstance = null;

        public static RuntimeHelper Instance
        {
            get
            {
                if (mInstance == null)
                {
                    Init();
                }

                return mInstance;
            }
        }

        #region To Main Thread

        /// <summary>
        /// To perform an action on the main thread.
        /// </summary>
        private static List<Action> mToMainThreadQueue = new List<Action>();
        private List<Action> localToMainThreadQueue = new List<Action>();
        private static bool mIsToMainThreadQueueEmpty = false;

        #endregion

        #region Callbacks

        /// <summary>
        /// The callback queue for <c>OnApplicationPause</c>.
        /// </summary>
        private static List<Action<bool>> mPauseCallbackQueue = new List<Action<bool>>();

        /// <summary>
        /// The callback queue for <c>OnApplicationFocus</c>.
        /// </summary>
        private static List<Action<bool>> mFocusCallbackQueue = new List<Action<bool>>();

        #endregion

        #region Static Methods

        public static void Init()
        {
            if (mInstance != null)
                return;

            // At runtime, if the builder type of EM_Settings is CodelessSetup then no initialization has taken place yet
            // from EM_Settings.OnBeforeSceneLoadRuntimeMethod. Because of that, the settings instance will be null.
            // In this case, we'll load the asset directly from the runtime helper's script.
            EM_Settings settings = EM_Settings.InstanceNoAutoInit != null ? EM_Settings.InstanceNoAutoInit : Resources.Load<EM_Settings>(EM_Settings.ASSET_NAME);

            // Only create and setup the runtime helper if any service is enabled
            if (settings == null || (!settings.IsAnyAdEnabled && !settings.IsAnyBillingEnabled &&
                !settings.IsAnyGameServiceEnabled && !settings.IsAnyNotificationEnabled &&
                !settings.IsAnyMediaSharingEnabled))
                return;

            GameObject proxy = new GameObject("EasyMobile_RuntimeHelper");
            mInstance = proxy.AddComponent<RuntimeHelper>();
            DontDestroyOnLoad(proxy);
        }

        /// <summary>
        /// Inits the runtime helper if needed.
        /// </summary>
        public static void InitIfNeeded() {
            if (mInstance == null)
            {
                Init();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is initialized.
        /// </summary>
        /// <returns><c>true</c> if this instance is initialized; otherwise, <c>false</c>.</returns>
        public static bool IsInitialized() {
            return mInstance != null;
        }

        /// <summary>
        /// Gets the app installation time by examining the timestamp of Android's /data/data/package.name.
        /// Returns minTime if not run on Android platform or an error occurs.
        /// </summary>
        /// <returns>The app installation time.</returns>
        public static DateTime GetAppInstallationTime() {
            #if UNITY_ANDROID
            return AndroidUtil.CallJavaStaticMethod<DateTime>("wellazo.billing.BillingHelper", "getAppInstallationTime");
            #else
            return DateTime.MinValue;
            #endif
        }

        /// <summary>
        /// Runs a coroutine equivalent to Unity's StartCoroutine.
        /// </summary>
        /// <returns>The coroutine.</returns>
        /// <param name="routine">Routine.</param>
        public static Coroutine RunCoroutine(IEnumerator routine)
        {
            InitIfNeeded();
            return mInstance.StartCoroutine(routine);
        }

        /// <summary>
        /// Ends the coroutine. Equivalent to Unity's StopCoroutine.
        /// </summary>
        /// <param name="routine">Routine.</param>
        public static void EndCoroutine(IEnumerator routine)
        {
            InitIfNeeded();
            mInstance.StopCoroutine(routine);
        }

        /// <summary>
        /// Makes an Action perform on the main thread, it will also return the Action wrapper.
        /// </summary>
        /// <returns>The main thread.</returns>
        /// <param name="act">The wrapped action.</param>
        public static Action ToMainThread(Action act)
        {
            #region wrapper
            Action wrapper = () =>
            {
                lock (mToMainThreadQueue)
                    mToMainThreadQueue.Add(act);
            };
            #endregion

            InitIfNeeded();

            return wrapper;
        }

        /// <summary>
        /// Makes an Action perform on the main thread, it will also return the Action wrapper.
        /// </summary>
        /// <returns>The main thread.</returns>
        /// <param name="act">The wrapped action.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public static Action<T> ToMainThread<T>(Action<T> act)
        {
            #region wrapper

            Action<T> wrapper = (T arg) =>
            {
                lock (mToMainThreadQueue)
                mToMainThreadQueue.Add(() =>
                {
                    act(arg);
                });
            };
            #endregion

            InitIfNeeded();

            return wrapper;
        }

        /// <summary>
        /// Makes an Action perform on the main thread, it will also return the Action wrapper.
        /// </summary>
        /// <returns>The main thread.</returns>
        /// <param name="act">The wrapped action.</param>
        /// <typeparam name="T1">The 1st type parameter.</typeparam>
        /// <typeparam name="T2">The 2nd type parameter.</typeparam>
        public static Action<T1, T2> ToMainThread<T1, T2>(Action<T1, T2> act)
        {
            #region wrapper

            Action<T1, T2> wrapper = (T1 arg1, T2 arg2) =>
            {
                lock (mToMainThreadQueue)
                mToMainThreadQueue.Add(() =>
                {
                    act(arg1, arg2);
                });
            };
            #endregion

            InitIfNeeded();

            return wrapper;
        }

        /// <summary>
        /// Makes an Action perform on the main thread, it will also return the Action wrapper.
        /// </summary>
        /// <returns>The main thread.</returns>
        /// <param name="act">The wrapped action.</param>
        /// <typeparam name="T1">The 1st type parameter.</typeparam>
        /// <typeparam name="T2">The 2nd type parameter.</typeparam>
        /// <typeparam name="T3">The 3rd type parameter.</typeparam>
        public static Action<T1, T2, T3> ToMainThread<T1, T2, T3>(Action<T1, T2, T3> act)
        {
            #region wrapper

            Action<T1, T2, T3> wrapper = (T1 arg1, T2 arg2, T3 arg3) =>
            {
                lock (mToMainThreadQueue)
                mToMainThreadQueue.Add(() =>
                {
                    act(arg1, arg2, arg3);
                });
            };
            #endregion

            InitIfNeeded();

            return wrapper;
        }

        /// <summary>
        /// Queues an action to be run on the main thread.
        /// </summary>
        /// <param name="action">Action.</param>
        public static void RunOnMainThread(Action action)
        {
            ToMainThread(action)();
        }
        #endregion

        #region Callbacks

        /// <summary>
        /// Adds a callback to the On-Application-Focus callback queue.
        /// </summary>
        /// <param name="callback">Callback.</param>
        public static void AddFocusCallback(Action<bool> callback)
        {
            InitIfNeeded();
            mFocusCallbackQueue.Add(callback);
        }

        /// <summary>
        /// Removes a callback from the On-Application-Focus callback queue. Returns true
        /// if a matching callback has previously been registered, otherwise returns false.
        /// </summary>
        /// <param name="callback">Callback.</param>
        public static bool RemoveFocusCallback(Action<bool> callback) {
            InitIfNeeded();
            return mFocusCallbackQueue.Remove(callback);
        }

        /// <summary>
        /// Adds a callback to the On-Application-Pause callback queue.
        /// </summary>
        /// <param name="callback">Callback.</param>
        public static void AddPauseCallback(Action<bool> callback)
        {
            InitIfNeeded();
            mPauseCallbackQueue.Add(callback);
        }

        /// <summary>
        /// Removes a callback from the On-Application-Pause callback queue. Returns true
        /// if a matching callback has previously been registered, otherwise returns false.
        /// </summary>
        /// <param name="callback">Callback.</param>
        public static bool RemovePauseCallback(Action<bool> callback) {
            InitIfNeeded();
            return mPauseCallbackQueue.Remove(callback);
        }

        #endregion

        #region Misc

        public static TKey GetKeyForValue<TKey, TVal>(IDictionary<TKey, TVal> dict, TVal val)
        {
            return dict.FirstOrDefault(q => q.Value.Equals(val)).Key;
        }

        #endregion

        #region Private

        private static void DestroyProxy()
        {
            if (mInstance != null)
            {
                // Clear all queues
                mToMainThreadQueue.Clear();
                mIsToMainThreadQueueEmpty = false;

                // Note: DO NOT clear the callback queues!!! Because there may be callbacks registered.

                // Destroy and release the proxy
                Destroy(mInstance.gameObject);
                mInstance = null;
            }
        }
        #endregion

        #region MonoBehaviour callbacks

        private static bool mIsDummy = false;

        void Awake()
        {

            DontDestroyOnLoad(gameObject);
        }

        void OnDisable()
        {
            // When reloading assemblies in Editor, OnDisable will be called while OnEnable will not.
            // Also, the static instance will be unintentionally destroyed at the same time.
            // Consequently, the service will not be able to receive callback from the plugin afterwards.
            // Following that, RuntimeHelper will be re-instantiated as a clone of the original instance.
            // This helps restoring the instance's states.
            if (Application.isEditor)
            {
                if (mInstance == null)
                {
                    mInstance = this;
                    mIsDummy = true;
                }
                else
                {
                    DestroyProxy();
                }
            }
        }

        void Update()
        {
            #region Actions queue

            // Skip when queue is empty
            if (!mIsToMainThreadQueueEmpty)
            {
                localToMainThreadQueue.Clear();
                lock (mToMainThreadQueue)
                {
                    localToMainThreadQueue.AddRange(mToMainThreadQueue);
                    mToMainThreadQueue.Clear();
                }

                foreach (Action cb in localToMainThreadQueue)
                {
                    try
                    {
                        cb();
                    }
                    catch (Exception ex)
                    {
                        Debug.LogException(ex);
                    }
                }
            }

            mIsToMainThreadQueueEmpty = mToMainThreadQueue.Count == 0;

            #endregion
        }

        /// <summary>
        /// Raises the application focus event.
        /// </summary>
        /// <param name="focused">If set to <c>true</c> focused.</param>
        void OnApplicationFocus(bool focused)
        {
            #region run callbacks

            if (mFocusCallbackQueue.Count > 0)
            {
                List<Action<bool>> callbacks = new List<Action<bool>>(mFocusCallbackQueue);

                foreach (Action<bool> act in callbacks)
                {
                    try
                    {
                        act(focused);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogException(ex);
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Raises the application pause event.
        /// </summary>
        /// <param name="paused">If set to <c>true</c> paused.</param>
        void OnApplicationPause(bool paused)
        {
            #region run callbacks

            if (mPauseCallbackQueue.Count > 0)
            {
                List<Action<bool>> callbacks = new List<Action<bool>>(mPauseCallbackQueue);

                foreach (Action<bool> act in callbacks)
                {
                    try
                    {
                        act(paused);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogException(ex);
                    }
                }
            }

            #endregion
        }

        #endregion
    }
}
