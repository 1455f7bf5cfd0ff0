using UnityEngine;

public class ProvaSkinnedMesh : MonoBehaviour
{
    [Tooltip("Posizioni sinistra, centro, destra")]
    public GameObject target;
    // Start is called before the first frame update
    void Start()
    {
        // Prints the first entry of both lists; either list being empty throws here.
        DynamicReference dr = Curiosity.GetReferenceIfNull();

        print(dr.serializzazionePrefabAttivabili.ReferencesScena.prefabDaAttivareSulTerrenoDinamico[0]);

        print(dr.serializzazionePrefabAttivabili.PrefabDaSpawnare[0].DaAttivareSuTerreno);
    }
}
