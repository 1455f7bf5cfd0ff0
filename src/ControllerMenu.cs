using System.Collections;
using System.Collections.Generic;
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

    /// <summary>
    /// The menus of the scene, one for each TipoMenu they open.
    /// </summary>
    public List<MenuInterfaccia> listaMenu = new List<MenuInterfaccia>();

    public MenuInterfaccia PrendiMenu(TipoMenu tipoMenu)
    {
        return listaMenu.Find(menu => menu != null && menu.tipoMenu == tipoMenu);
    }

    /// <summary>
    /// Leaves the active menu and enters the one of that type; with aspettaCheSiaUscito the new
    /// menu enters only once the old one has gone. A menu left is destroyed once out (the main
    /// menu, which the scene holds, stays): its next entry is the copy taken before it entered,
    /// which starts afresh.
    /// </summary>
    public void CambiaMenu(TipoMenu tipoMenu, bool aspettaCheSiaUscito = false)
    {
        MenuInterfaccia menu = PrendiMenu(tipoMenu);
        if (menu == null) return;
        if (coroutineCambiaMenu != null) StopCoroutine(coroutineCambiaMenu);
        coroutineCambiaMenu = StartCoroutine(CambiaMenuCoroutine(menu, aspettaCheSiaUscito));
    }

    private IEnumerator CambiaMenuCoroutine(MenuInterfaccia menu, bool aspettaCheSiaUscito)
    {
        isCambiandoMenu = true;
        MenuInterfaccia menuPrecedente = menuAttivo;
        menuAttivo = menu;
        tipoMenuAttivo = menu.tipoMenu;
        if (menuPrecedente != null && menuPrecedente != menu)
        {
            if (menu.tipoMenu != TipoMenu.Main) listaMenu.Insert(listaMenu.IndexOf(menu) + 1, Instantiate(menu, menu.transform.parent));
            bool distruggi = menuPrecedente.tipoMenu != TipoMenu.Main && listaMenu.Remove(menuPrecedente);
            menuPrecedente.Esci(distruggi);
            if (aspettaCheSiaUscito) yield return new WaitWhile(() => menuPrecedente != null && menuPrecedente.gameObject.activeSelf);
        }
        menu.SetMenuPadre(menuPrecedente);
        menu.Entra(menuPrecedente);
        isCambiandoMenu = false;
        coroutineCambiaMenu = null;
    }

    /// <summary>
    /// The scene loaded over the first one, unloaded at the next change.
    /// </summary>
    private string scenaCaricata;

    /// <summary>
    /// Loads the scene named in parametri[0] over the first scene, which keeps the controller and
    /// its managers, and unloads the one loaded before; parametri[1], an Action, runs once the
    /// scene is loaded.
    /// </summary>
    public void CambiaScena(string nomeTransizione, object[] parametri)
    {
        StartCoroutine(CoroutineCambiaScena((string)parametri[0], parametri[1] as System.Action));
    }

    private IEnumerator CoroutineCambiaScena(string nomeScena, System.Action callback)
    {
        interazioneAttiva = false;

        if (!string.IsNullOrEmpty(scenaCaricata)) LorrariaFramework.UnloadScena(scenaCaricata);

        CaricatoreSceneAsync caricatore = LorrariaFramework.CaricaScenaAsync(nomeScena, this, true, true);

        yield return new WaitUntil(() => caricatore.ScenaCaricata);

        Debug.Log("Scena caricata: " + nomeScena);

        scenaCaricata = nomeScena;
        interazioneAttiva = true;

        if (callback != null) callback();
    }
}
