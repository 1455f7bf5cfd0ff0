using System.Collections.Generic;
using UnityEngine;

public static class ExtensionMethodAmbientazioni
{
    //Get
    public static AssetAmbientazione PrendiAsset(this Ambientazione ambientazione)
    {
        // Lookup compares asset names with the enum's name, so renaming an enum value breaks the
        // match silently.
        AmbientazioniData ambientazioni = ProgramController.instance.db.assetsAmbientazioni;

        List<AssetAmbientazione> assetAmbientazione = ambientazioni.assetAmbientazione;

        for (int i = 0; i < assetAmbientazione.Count; i++)
        {
            if (assetAmbientazione[i].nome == ambientazione.ToString())
                return assetAmbientazione[i];
        }

        // Returns null when no asset has a matching name; callers must check.
        return null;
    }
}
