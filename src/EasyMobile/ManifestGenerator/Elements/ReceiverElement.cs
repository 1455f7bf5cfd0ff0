/*
 * A serializable subtype of AndroidManifestElement that adds no members of its own.
 */
using System;

namespace EasyMobile.ManifestGenerator.Elements
{
    [Serializable]
    public class ReceiverElement : AndroidManifestElement
    {
    }
}
