using UnityEngine;

/// <summary>
/// Onda delle particelle del piolo ghiacciato, specchiata dalla mano secondo il suo lato.
/// </summary>
public class LevaParticellaOnGhiaccio : MonoBehaviour
{
}
