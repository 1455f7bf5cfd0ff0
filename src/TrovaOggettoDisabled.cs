using UnityEngine;

/// <summary>
/// Attacco questo script al frame che parte chiuso, ma che voglio possa essere renderable durante
/// play time.
/// </summary>
public class TrovaOggettoDisabled : MonoBehaviour
{
    /// <summary>
    /// This is held by reference because GameObject.Find never returns inactive objects.
    /// </summary>
    public GameObject oggettoInattivo; //Qui l'oggetto con gli occhi chiusi, e inattivo.
}
