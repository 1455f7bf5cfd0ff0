/*
 * Invokes the events set in the inspector when any camera starts or stops rendering this object;
 * Unity sends these messages only when the object has a Renderer.
 */
using UnityEngine;
using UnityEngine.Events;

public class VisibileCallback : MonoBehaviour
{
    [Header("EVENTI")]
    public UnityEvent eventoOnVisible;
    [Header("EVENTI INVISIBILE")]
    public UnityEvent eventoOnInvisible;

    private void OnBecameVisible()
    {
        if (eventoOnVisible != null)
            eventoOnVisible.Invoke();
    }
    private void OnBecameInvisible()
    {
        if (eventoOnInvisible != null)
            eventoOnInvisible.Invoke();
    }
}
