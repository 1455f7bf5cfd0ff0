/*
 * Stores serialized lists of Android permissions and iOS Info.plist items, exposing them through
 * the two interfaces it implements.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using EasyMobile.Internal;

namespace EasyMobile
{
    [Serializable]
    public class MediaApiSettings : IAndroidPermissionRequired, IIOSInfoItemRequired
    {
        [SerializeField]
        private List<AndroidPermission> mAndroidPermissions;

        public List<AndroidPermission> GetAndroidPermissions()
        {
            // Returns the stored list instance itself, so a caller's changes alter these settings.
            return mAndroidPermissions;
        }

        [SerializeField]
        private List<iOSInfoPlistItem> mIOSInfoPlistKeys;

        public List<iOSInfoPlistItem> GetIOSInfoPlistKeys()
        {
            return mIOSInfoPlistKeys;
        }
    }
}
