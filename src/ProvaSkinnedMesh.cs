using UnityEngine;

public class ProvaSkinnedMesh : MonoBehaviour
{
    [Tooltip("Posizioni sinistra, centro, destra")]
    public GameObject target;
    // Start is called before the first frame update
    void Start()
    {
        // Prints the first skinned mesh of the target and its first material; either list being empty throws here.
        SkinnedMeshRenderer[] meshes = target.GetComponentsInChildren<SkinnedMeshRenderer>();

        print(meshes[0]);

        print(meshes[0].sharedMaterials[0]);
    }
}
