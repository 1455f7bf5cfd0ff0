using UnityEngine;

/// <summary>
/// Tutorial component: hidden at Awake, the skip button wired at Start.
/// </summary>
public partial class Tutorial : MonoBehaviour
{
    private void Awake() {
        canvasGroup.alpha = 0f;
        canvasGroup.blocksRaycasts = false;
    }
    private void Start() {
        bottoneSkipTutorial.onClick.AddListener(BottoneSkipPremuto);
    }
}
