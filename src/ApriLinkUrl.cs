/*
 * Opens a web address through Application.OpenURL when ApriLink is called, picking the address by
 * runtime platform if diversificaUrl is set.
 */
using UnityEngine;
using MK.Toon.Tag;

public class ApriLinkUrl : MonoBehaviour
{

    [EnableIf("diversificaUrl",false)] public string url = "https://www.sito.example";

    [Header("Diversifica l'Url per piattaforma")]
    public bool diversificaUrl = false;
    
    [EnableIf("diversificaUrl", true)] public string urlAndroid = "https://www.sito.example";

    [EnableIf("diversificaUrl", true)] public string urlIOS = "https://www.sito.example";
    
    public void ApriLink()
    {
        // Default address; with diversificaUrl set it still applies on platforms other than
        // Android and iPhone, including the editor.
        string daAprire = url;
        if (diversificaUrl)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                daAprire = urlAndroid;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                daAprire = urlIOS;
            }
        }
        OpenUrl(daAprire);
    }

    private void OpenUrl(string url)
    {
        Application.OpenURL(url);
    }
}
