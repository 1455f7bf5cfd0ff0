/*
 * Finds the AssetAmbientazione for a setting by a linear scan of every asset from Risorse,
 * returning the first match, or null when none has that setting.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ExtensionMethodAmbientazioni
{
    //Get
    public static AssetAmbientazione PrendiAsset(this Ambientazione ambientazione)
    {
        // Lookup compares each asset's setting with the requested one.
        AssetAmbientazione[] assetAmbientazione = Risorse.PrendiTuttiAssetAmbientazione();

        for (int i = 0; i < assetAmbientazione.Length; i++)
        {
            if (assetAmbientazione[i].ambientazione == ambientazione)
                return assetAmbientazione[i];
        }

        return null;
    }
}
