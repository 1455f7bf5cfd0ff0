/*
 * Declares a serializable AndroidManifestElement subtype that adds no members of its own.
 */
using System;

namespace EasyMobile.ManifestGenerator.Elements
{
    [Serializable]
    public class MetaDataElement : AndroidManifestElement
    {
    }
}
