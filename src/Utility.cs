using System.IO;
using UnityEngine;

/// <summary>
/// Utility per le immagini generate dagli strumenti dell'editor.
/// </summary>
public static class Utility
{
    /// <summary>Codifica la texture in PNG e la scrive nel percorso dato, creando la cartella se manca</summary>
    public static void SalvaSpriteInFormatoPNG(Texture2D texture, string percorso)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(percorso));
        File.WriteAllBytes(percorso, texture.EncodeToPNG());
    }
}
