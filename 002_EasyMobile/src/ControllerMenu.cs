using UnityEngine;

public class ControllerMenu : SingletonIstanziabile<ControllerMenu>
{
    public TipoMenu tipoMenuAttivo;
    public bool interazioneAttiva;
    public MenuInterfaccia menuAttivo;

    [HideInInspector]
    public bool isCambiandoMenu;

    public bool isModaleAperta;

    /// <summary>
    /// Held so a running menu change can be stopped before a new one starts.
    /// </summary>
    private Coroutine coroutineCambiaMenu;
}
