using UnityEngine;

/// <summary>
/// The two purses of the species shop, Reponti and Denaroso, and one flag a species (indexed by
/// EVAS) that is set once the species has been bought.
/// </summary>
public class GestioneSoldi : MonoBehaviour
{
    public static GestioneSoldi INSTANCE;

    public float Reponti;
    public float Denaroso;
    public bool[] LiMieLeggi = new bool[System.Enum.GetValues(typeof(EVAS)).Length];

    void Awake()
    {
        INSTANCE = this;
    }

    /// <summary>
    /// Takes the sum from Reponti first and the rest from Denaroso.
    /// </summary>
    public void Rimuovi(float somma)
    {
        float daReponti = Mathf.Min(Reponti, somma);
        Reponti -= daReponti;
        Denaroso -= somma - daReponti;
    }
}
