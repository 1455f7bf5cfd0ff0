/*
 * Lights a star socket: Accendi runs a coroutine that shows the particle object, makes the star
 * transition appear and plays the socket sound through the audio manager, all in the same frame,
 * then holds a 0.1-second guard against overlapping runs. Disattiva hides the whole object, and an
 * inspector button exposes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IncavoStella : MonoBehaviour
{
    public Transizione stella;
    public ParticleSystem particella;
    public AudioClip suonoIncavo;


    [EnableInPlayMode]
    [SerializeField, ButtonInspector(nameof(Disattiva), nameof(IsPlaying))] private bool inspector_bottone_11;
    private bool isAnimando = false;

    private bool IsPlaying()
    {
        return Application.isPlaying;
    }

    #region FUNZIONI

    public void Disattiva()
    {
        this.gameObject.SetActive(false);
    }

    public void Accendi()
    {
        StartCoroutine(this.AccendiCoroutine());
    }


    /// <summary>
    /// isAnimando blocks overlapping runs for 0.1 seconds; a call during that window does nothing
    /// at all.
    /// </summary>
    private IEnumerator AccendiCoroutine()
    {
        if (this.isAnimando) yield break;
        this.isAnimando =true;

        // A missing particle or star only logs a warning naming this object; the remaining steps
        // still run.
        if (this.particella != null) this.particella.gameObject.SetActive(true);
        else Debug.LogWarning("Incavo    "+this.gameObject.name+"   non ha una particella associata");

        if (this.stella != null) this.stella.Appari();
        else Debug.LogWarning("Incavo    "+this.gameObject.name+"   non ha una stella associata");

        AudioManager manager = AudioManager.Instance;
        if (this.suonoIncavo != null)
        {
            // The sound is skipped silently when no audio manager instance exists.
            manager?.Play(this.suonoIncavo);
        }

        yield return new WaitForSeconds(.1f);

        this.isAnimando =false;
    }

    #endregion
}
