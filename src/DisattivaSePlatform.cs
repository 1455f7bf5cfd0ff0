/*
 * Hides its GameObject at start when the app runs on the platform chosen in disattivaSe.
 */
using UnityEngine;

public class DisattivaSePlatform : MonoBehaviour
{
    public RuntimePlatform disattivaSe;

    // Start is called before the first frame update
    void Start()
    {
        if (Application.platform == disattivaSe)
            gameObject.SetActive(false);
    }
}
