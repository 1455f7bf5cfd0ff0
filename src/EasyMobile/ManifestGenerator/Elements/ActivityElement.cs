using System;
using UnityEngine;

namespace EasyMobile.ManifestGenerator.Elements
{
    /// <summary>
    /// Activity element.
    /// </summary>
    [Serializable]
    public class ActivityElement : AndroidManifestElement
    {
    }
}
