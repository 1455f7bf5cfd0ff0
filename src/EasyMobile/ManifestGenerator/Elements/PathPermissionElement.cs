/*
 * Declares a serializable AndroidManifestElement subtype; all its members come from that base.
 */
using System;

namespace EasyMobile.ManifestGenerator.Elements
{
    [Serializable]
    public class PathPermissionElement : AndroidManifestElement
    {
    }
}
