using UnityEngine;

public class ComandoMenu : MonoBehaviour
{
    public TipoComando comando;
    public TipoMenu menuDestinazione;
    public bool animaDopoScomparsa;

    /// <summary>
    /// Runs the command (wired to a button's tap or the back key): Chiudi makes the menu holding it
    /// leave, Cambia goes to menuDestinazione, after the old menu has gone when animaDopoScomparsa.
    /// </summary>
    public void Esegui()
    {
        if (this.comando == TipoComando.Chiudi) this.GetComponentInParent<MenuInterfaccia>().Esci();
        else ControllerMenu.Instance.CambiaMenu(this.menuDestinazione, this.animaDopoScomparsa);
    }

    /// <summary>
    /// Chiudi closes the menu; Cambia switches to menuDestinazione.
    /// </summary>
    public enum TipoComando
    {
        Chiudi = 0,
        Cambia = 1,
    }
}
