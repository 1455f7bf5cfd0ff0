/*
 * Declares a serializable AndroidManifestElement subtype with an empty body and inherited members.
 */
using System;

namespace EasyMobile.ManifestGenerator.Elements
{
    [Serializable]
    public class PermissionElement : AndroidManifestElement
    {
    }
}
