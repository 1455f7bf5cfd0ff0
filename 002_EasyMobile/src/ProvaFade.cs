using UnityEngine;

public class ProvaFade : MonoBehaviour
{
    [SerializeField]
    [ButtonInspector]
    private bool inspector_bottone_8;

    public void Fade()
    {
        // Fades to fully transparent in 0.7 seconds.
        this.transform.DoFade(0, 0.7f);
    }
}
