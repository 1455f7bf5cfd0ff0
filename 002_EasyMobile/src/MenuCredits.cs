using UnityEngine;

public class MenuCredits : MenuInterfaccia
{

    [Header("Scorrimento Immagine")]
    public float velocitaGirata;
    public float tempoGirata;

    [Header("Oggetti Extra")]
    public GameObject cornice;
    public GameObject fotoGarvedex;
    public GameObject fotoObvalix;
    private float timer;
    private bool isGirando;

    /// <summary>
    /// Opens the developer's store page in the device browser or store app.
    /// </summary>
    public void MostraMoreGames()
    {
	Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
    }


}
