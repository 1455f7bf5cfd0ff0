/*
 * Holds an ad identifier as two Unity-serialized strings, one per platform, returned unchanged by
 * CrossPlatformId's overridden IosId and AndroidId properties.
 */
using System;
using UnityEngine;


namespace EasyMobile
{
    [Serializable]
    public class AdId : CrossPlatformId
    {
        /// <summary>
        /// Filled only by Unity serialization, since nothing in this class assigns either field.
        /// </summary>
        [SerializeField]
        private string mIosId;
        [SerializeField]
        private string mAndroidId;

        public override string IosId
        {
            get { return mIosId; }
        }

        public override string AndroidId
        {
            get { return mAndroidId; }
        }
    }
}
