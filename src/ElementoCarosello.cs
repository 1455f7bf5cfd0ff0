using UnityEngine;

public abstract class ElementoCarosello : MonoBehaviour
{
    [HideInInspector] public bool isInFocus = false;
    [HideInInspector] public bool wasInFocus = false;

    public virtual void FocusElemento(bool parametroUno = false)
    {
    }

    public virtual void UnfocusElemento(bool parametroUno = false)
    {
    }

    /// <summary>
    /// The subclass hook runs before isInFocus changes, so overrides still see the previous state
    /// and can ignore a repeated focus.
    /// </summary>
    public void SetFocus(bool valore, bool parametroUno = false)
    {
        if (valore)
        {
            this.FocusElemento(parametroUno);
        }
        else
        {
            this.UnfocusElemento(parametroUno);
        }
        this.wasInFocus = this.isInFocus;
        this.isInFocus = valore;
    }
}
