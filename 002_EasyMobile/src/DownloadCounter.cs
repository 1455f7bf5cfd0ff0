using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DownloadCounter : MonoBehaviour
{
    [Header("URL del file php che si occupa di salvare i downloads")]
    public string urlFilePHP;

    public float delay;

    NetworkManager networkManager;

    // Start is called before the first frame update
    IEnumerator Start()
    {
        yield return new WaitForSeconds(delay);
        if (!GameManager.main.data.downSalvato.Value)
            NuovoUtente();
    }

    void NuovoUtente()
    {
        networkManager.NetworkStart(NetworkManager.TipoInterazione.POST, (x) => tp());

        void tp()
        {
            // takes the download ID of this install
            string download = GameManager.main.data.IDDownload;

            // adding the string to the WWWForm object as paired data
            networkManager.wwwForm.AddField("downloadsNuovo", download);

            networkManager.NetworkStart(NetworkManager.TipoInterazione.POST, delegate
            {
                if (networkManager.www.isDone && networkManager.www.error == null)
                {
                    GameManager.main.data.downloadsTotali.Value++;
                    GameManager.main.data.downSalvato.Value = true;
                }
            });
        }
    }
}
