/*
 * Asset holding a track name key; GetNome returns its translation through LeanLocalization.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TracciaMusicale", menuName = "Tracce Musicali/Traccia Single", order = 1)]
public class TracciaMusicale : ScriptableObject
{
    [SerializeField]
    public string nomeBrano;

    public string GetNome() { return LeanLocalization.GetTranslationText(nomeBrano); }
}
