using UnityEngine;

public class ComandoMenu : MonoBehaviour
{
    public TipoComando comando;
    public TipoMenu menuDestinazione;
    public bool animaDopoScomparsa;

    /// <summary>
    /// Chiudi closes the menu; Cambia switches to menuDestinazione.
    /// </summary>
    public enum TipoComando
    {
        Chiudi = 0,
        Cambia = 1,
    }
}
