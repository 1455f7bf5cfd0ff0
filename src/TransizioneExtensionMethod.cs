/*
 * Lets any GameObject or Transform fade in or out through a Transizione component, reusing the one
 * already on the object or adding one when it is missing. Every Transform overload forwards to its
 * gameObject, and the Scompari overloads that take only a callback deactivate the object
 * (disattiva is true).
 */
using System;
using UnityEngine;

public static class TransizioneExtensionMethod
{
    /// <summary>
    /// Gets the component of the object, adding it when missing (or always, with
    /// aggiungiAncheSePresente).
    /// </summary>
    public static T AggiungiComponente<T>(this GameObject proprietario, bool aggiungiAncheSePresente) where T : Component
    {
        // With aggiungiAncheSePresente set, the lookup is skipped, so another component is added
        // even if one already exists.
        T componente = aggiungiAncheSePresente ? null : proprietario.GetComponent<T>();
        return componente != null ? componente : proprietario.AddComponent<T>();
    }

    public static void Appari(this GameObject proprietario, Action callbackAppari = null)
    {
        // false: the object's own Transizione is used when it has one.
        Transizione transizione = proprietario.AggiungiComponente<Transizione>(false);
        transizione.Appari(callbackAppari);
    }
    public static void Appari(this Transform proprietario, Action callbackAppari = null)
    {
        proprietario.gameObject.AggiungiComponente<Transizione>(false).Appari(callbackAppari);
    }

    public static void Scompari(this GameObject proprietario, bool disattiva = true, Action callbackScompari = null)
    {
        Transizione transizione = proprietario.AggiungiComponente<Transizione>(false);
        transizione.Scompari(disattiva, callbackScompari);
    }
    /// <summary>
    /// Callback-only form: disattiva is fixed to true.
    /// </summary>
    public static void Scompari(this GameObject proprietario, Action callbackScompari)
    {
        Scompari(proprietario, true, callbackScompari);
    }

    public static void Scompari(this Transform proprietario, bool disattiva = true, Action callbackScompari = null)
    {
        proprietario.gameObject.AggiungiComponente<Transizione>(false).Scompari(disattiva, callbackScompari);
    }
    public static void Scompari(this Transform proprietario, Action callbackScompari)
    {
        proprietario.Scompari(true, callbackScompari);
    }
}
