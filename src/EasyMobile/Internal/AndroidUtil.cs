using UnityEngine;

using Object = UnityEngine.Object;

namespace EasyMobile.Internal
{
    internal static class AndroidUtil
    {
        internal static void CallJavaStaticMethod(string className, string method, params object[] args)
        {
            #if !UNITY_EDITOR && UNITY_ANDROID

            // Find the class
            AndroidJavaClass jc = new AndroidJavaClass(className);

            // Call the method
            jc.CallStatic (method, args);

            #endif
        }

        internal static T CallJavaStaticMethod<T>(string className, string method, params object[] args)
        {
            #if !UNITY_EDITOR && UNITY_ANDROID

            // Find the class
            AndroidJavaClass jc = new AndroidJavaClass(className);

            // Call the method
            return jc.CallStatic<T>(method, args);

            #else

            return default(T);

            #endif
        }
    }
}
