/*
 * Inspector button, usable in play mode, that stores the chosen ambientazione on the level
 * controller and then asks the level editor to switch to it.
 */
using UnityEngine;

public class TestCambioDiAmbientazione : MonoBehaviour
{
    public Ambientazione ambientazioneScelta;
    [Header("Reference")]
    public EditorLivelli editorLivelli;
    public ControllerLivello controllerLivello;
    [EnableInPlayMode]
    [ButtonInspector(nameof(CambiaAmbientazione))]
    public bool bottone;

    public void CambiaAmbientazione()
    {
        controllerLivello.ambientazioneDaUsare = ambientazioneScelta;
        editorLivelli.CambiaAmbientazione(ambientazioneScelta);
    }
}
