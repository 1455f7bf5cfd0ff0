using UnityEngine;
using System;

namespace EasyMobile.ManifestGenerator.Elements
{
    /// <summary>
    /// Activity alias element. Contains an intent filter that implements
    /// the behavior of the <see cref="Elements.ActivityElement"/> for which it
    /// is an alias.
    /// </summary>
    [Serializable]
    public class ActivityAliasElement : AndroidManifestElement
    {
    }
}
