/*
 * Reports a first install to a server once. After a delay it checks the saved flag and, if the
 * flag is unset, posts this install's ID to urlFilePHP through NetworkManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DownloadCounter : MonoBehaviour
{
    /// <summary>
    /// Nessun indirizzo predefinito: la scena (o il test) lo imposta.
    /// </summary>
    [Header("URL del file php che si occupa di salvare i downloads")]
    public string urlFilePHP;

    public float delay;

    NetworkManager networkManager;

    // Start is called before the first frame update
    IEnumerator Start()
    {
        networkManager = new NetworkManager(this);
        yield return new WaitForSeconds(delay);
        if (!Controller.Instance.salvataggio.downSalvato)
            NuovoUtente();
    }

    void NuovoUtente()
    {
        Controller.SalvataggioClimbTheLadder data = Controller.Instance.salvataggio;

        // takes the download ID of this install
        if (string.IsNullOrEmpty(data.IDDownload))
            data.IDDownload = System.Guid.NewGuid().ToString();
        // An ID already in the save data is reused rather than generated again.
        string download = data.IDDownload;

        // adding the string to the WWWForm object as paired data
        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("downloadsNuovo", download);

        // success only when the answer has come with no error
        networkManager.CaricaValore(urlFilePHP, wwwForm, delegate (string risposta)
        {
            // Setting downSalvato and saving makes Start skip the upload on later launches.
            data.downloadsTotali++;
            data.downSalvato = true;
            Controller.Instance.Salva();
        });
    }
}
