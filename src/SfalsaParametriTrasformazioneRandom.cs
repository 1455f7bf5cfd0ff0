/*
 * Desynchronizes groups of animation components. Each Scala, Rotazione and Muovi gets a random
 * curve offset between 0 and 1, and ToggleOnOff is called on each Pendolo and SquashStretch, on
 * Start, on OnEnable or both.
 */
using UnityEngine;

public class SfalsaParametriTrasformazioneRandom : MonoBehaviour
{
    public bool onStart;
    public bool onEnable;

    public Pendolo[] pendoli;
    public Scala[] scale;
    public Rotazione[] rotazioni;
    public Muovi[] muovi;
    public SquashStretch[] squashStretches;

    private void Start()
    {
        if (onStart)
            Sfalsa();
    }

    private void OnEnable()
    {
        if (onEnable)
            Sfalsa();
    }

    /// <summary>
    /// Null entries are skipped. Scala and Rotazione read the offset every frame, so a new offset
    /// shifts their curves at once. With both flags set, the first activation runs this twice,
    /// since OnEnable precedes Start.
    /// </summary>
    public void Sfalsa()
    {
        foreach (Pendolo pend in pendoli)
        {
            if(pend != null) pend.ToggleOnOff();
        }

        foreach (Scala scala in scale)
        {
            if (scala != null) scala.offsetAnimazione = Random.Range(0.0f, 1.0f);
        }

        foreach (Rotazione rot in rotazioni)
        {
            if (rot != null) rot.offsetAnimazione = Random.Range(0.0f, 1.0f);
        }

        foreach (Muovi muo in muovi)
        {
            if (muo != null) muo.offsetAnimazione = Random.Range(0.0f, 1.0f);
        }

        foreach (SquashStretch sqs in squashStretches)
        {
            if (sqs != null) sqs.ToggleOnOff();
        }
    }
}
