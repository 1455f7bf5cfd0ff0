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
    /// Opens the more-games screen over the credits, unless it is already open.
    /// </summary>
    public void MostraMoreGames()
    {
	if (!MoreGames.IsAttivo()) MoreGames.Istanzia();
    }

    /// <summary>
    /// Every tempoGirata seconds the frame turns half a round about its vertical axis at velocitaGirata
    /// degrees a second; edge-on, halfway through, the photo shown changes to the other developer's, which
    /// turns in the right way round.
    /// </summary>
    private void Update()
    {
	timer += Time.deltaTime;
	if (!isGirando)
	{
	    if (timer < tempoGirata) return;
	    isGirando = true;
	    timer = 0;
	}
	float angolo = timer * velocitaGirata;
	if (angolo >= 90 && angolo - Time.deltaTime * velocitaGirata < 90)
	{
	    fotoGarvedex.SetActive(!fotoGarvedex.activeSelf);
	    fotoObvalix.SetActive(!fotoObvalix.activeSelf);
	}
	if (angolo >= 180)
	{
	    angolo = 180;
	    isGirando = false;
	    timer = 0;
	}
	Vector3 rotazione = cornice.transform.localEulerAngles;
	cornice.transform.localEulerAngles = new Vector3(rotazione.x, angolo < 90 ? angolo : angolo - 180, rotazione.z);
    }


}
