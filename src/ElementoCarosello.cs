/*
 * Base for carousel cards: SetFocus runs the focus or unfocus hook before updating isInFocus, so
 * overrides still see the previous state, and wasInFocus keeps the state from before the latest
 * call.
 */
using UnityEngine;

public abstract class ElementoCarosello : MonoBehaviour
{
    [HideInInspector] public bool isInFocus = false;
    [HideInInspector] public bool wasInFocus = false;

    public virtual void FocusElemento(bool primaAccensione = false)
    {
    }

    public virtual void UnfocusElemento(bool primaAccensione = false)
    {
    }

    public void SetFocus(bool valore, bool primaAccensione = false)
    {
        if (valore)
        {
            this.FocusElemento(primaAccensione);
        }
        else
        {
            this.UnfocusElemento(primaAccensione);
        }
        this.wasInFocus = this.isInFocus;
        this.isInFocus = valore;
    }
}
