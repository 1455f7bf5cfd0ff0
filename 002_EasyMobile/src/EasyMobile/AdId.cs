using System;
using UnityEngine;


namespace EasyMobile
{
    /// <summary>
    /// Serializable so Unity can store it as a field of serialized objects.
    /// </summary>
    [Serializable]
    public class AdId : CrossPlatformId
    {
        public override string IosId
        {
            get { return ""; }
        }

        public override string AndroidId
        {
            get { return ""; }
        }
    }
}
