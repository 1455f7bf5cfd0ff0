using System;
using UnityEngine;

namespace EasyMobile.ManifestGenerator.Elements
{
    /// <summary>
    /// The Application element.
    /// </summary>
    [Serializable]
    public class ApplicationElement : AndroidManifestElement
    {
    }
}
