/*
 * Builds five leaderboard rows under the container, each filled from the matching entry of
 * datiLeaderboard, which must therefore hold at least five entries.
 */
using UnityEngine;

public class MenuLeaderboard : MenuInterfaccia
{

    public float offsetRighe;
    public float distanzaRighe;
    [Reordable]
    public DatiLeaderboard[] datiLeaderboard;
    public GameObject prefabRigaLeaderboard;
    public Transform container;

    public override void Start()
    {
	base.Start();
	for (int i = 0; i < 5; i++)
	{
	    GameObject rigaLeaderboard = Instantiate(prefabRigaLeaderboard, container);
	    // Row i sits at offsetRighe + (i - 1) × distanzaRighe, so row 1 lands exactly on
	    // offsetRighe.
	    rigaLeaderboard.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, offsetRighe - distanzaRighe + (distanzaRighe * i), 0);
	    RigaLeaderboard logica = rigaLeaderboard.GetComponent<RigaLeaderboard>();
	    logica.Inizializza(datiLeaderboard[i]);
	}
    }
}
