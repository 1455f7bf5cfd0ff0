/*
 * Declares a serializable AndroidManifestElement subtype that defines no fields or methods itself.
 */
using System;

namespace EasyMobile.ManifestGenerator.Elements
{
    [Serializable]
    public class PermissionGroupElement : AndroidManifestElement
    {
    }
}
