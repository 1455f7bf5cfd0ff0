/*
 * Inspector button that fades this object's alpha to zero over 0.7 seconds.
 */
using UnityEngine;

public class ProvaFade : MonoBehaviour
{
    [SerializeField]
    [ButtonInspector(nameof(Fade))]
    private bool inspector_bottone_8;

    public void Fade()
    {
        LorrariaTween.Alpha(this.gameObject, 0, 0.7f);
    }
}
