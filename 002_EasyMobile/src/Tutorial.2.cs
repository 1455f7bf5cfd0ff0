using UnityEngine;

/// <summary>
/// Tutorial component; its Awake and Start hooks are empty.
/// </summary>
public partial class Tutorial : MonoBehaviour
{
    private void Awake() {
        
    }
    private void Start() {
    }
}
