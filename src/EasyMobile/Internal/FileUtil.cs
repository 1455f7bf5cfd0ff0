using System.IO;
using UnityEngine;
using System;

namespace EasyMobile.Internal
{
    internal static partial class FileUtil
    {
        public static byte[] ReadAllBytes(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }

            return File.ReadAllBytes(path);
        }

        /// <summary>
        /// Creates the folder that will hold the file at path, if it doesn't exist yet.
        /// </summary>
        public static void CheckAndCreateDirectory(string path)
        {
            var directory = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                Directory.CreateDirectory(directory);
        }

        public static void WriteAllBytes(string path, byte[] bytes)
        {
            #if UNITY_EDITOR
            if (string.IsNullOrEmpty(path))
                return;

            try
            {
                CheckAndCreateDirectory(path);
                File.WriteAllBytes(path, bytes);
                #if UNITY_EDITOR
                UnityEditor.AssetDatabase.Refresh();
                #endif
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
            #endif
        }

        public static void WriteAllLines(string path, string[] lines)
        {
            #if UNITY_EDITOR
            if (string.IsNullOrEmpty(path))
                return;

            try
            {
                CheckAndCreateDirectory(path);
                File.WriteAllLines(path, lines);
                #if UNITY_EDITOR
                UnityEditor.AssetDatabase.Refresh();
                #endif
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
            #endif
        }
    }
}
