using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A hand of the collections menu that, tapped, chooses its hand type.
/// </summary>
public class ElementoManoSelezioneDirezione : MonoBehaviour, IPointerClickHandler
{
    private MenuCollections menuCollections;
    private TipoMano tipoMano;

    public void Inizializza(MenuCollections menu, TipoMano tipoMano)
    {
        this.menuCollections = menu;
        this.tipoMano = tipoMano;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        menuCollections.ManoSelezionata(tipoMano);
    }
}
