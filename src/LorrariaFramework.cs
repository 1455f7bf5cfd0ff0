using System.Collections;
using UnityEngine;
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Random = System.Random;
using System.Text;

#if UNITY_EDITOR
using UnityEditor.SceneManagement;
using UnityEditor;
#endif
using TMPro;
using Debug = UnityEngine.Debug;

public static class LorrariaFramework
{
    private static string[] nomiComuniColoriMaterials = { "_Color", "_BaseColor" };

    public static string percorsoFramework
    {
        get
        {
#if UNITY_EDITOR
            return "Assets/_Plugins/Lorraria/FrameworkLorraria-Lanbenor";
#else
            return Application.persistentDataPath;
#endif
        }

    }




    #region Array

    #region contains

    public static bool Contains<T>(this T[] array, T elementoDaCercare)
    {
        for (int i = 0; i < array.Length; i++)
            if (array[i].Equals(elementoDaCercare)) return true;
        return false;
    }

    #endregion


    #region concatena

    public static void ConcatenaArray<T>(ref T[] array, T[] arrayDaAggiungere)
    {
        var nuovaArray = new T[array.Length + arrayDaAggiungere.Length];
        Array.Copy(array, nuovaArray, array.Length);
        Array.Copy(arrayDaAggiungere, 0, nuovaArray, array.Length, arrayDaAggiungere.Length);
        array = nuovaArray;
    }

    #endregion


    #region somma

    public static int Somma(this int[] array)
    {
        int risultato = 0;

        for (int i = 0; i < array.Length; i++)
            risultato += array[i];

        return risultato;
    }

    public static float Somma(this float[] array)
    {
        float risultato = 0;

        for (int i = 0; i < array.Length; i++)
            risultato += array[i];

        return risultato;
    }

    #endregion


    #region aggiungi elemento

    public static void AggiungiAllArray<T>(ref T[] array, T elemento)
    {
        Array.Resize<T>(ref array, array.Length + 1);
        array[array.Length - 1] = elemento;
    }

    #endregion


    #region copia array

    public static void CopiaArray<T>(T[] array1, ref T[] array2)
    {
        array2 = new T[array1.Length];
        array2 = array1.ToArray();
    }

    #endregion


    #region comparazione

    public static bool ComparaArray<T>(T[] array1, T[] array2)
    {
        if (array1.Length != array2.Length) return false;

        for (int i = 0; i < array1.Length; i++)
            if (!array1[i].Equals(array2[i]))
                return false;

        return true;
    }

    #endregion


    #region stampa

    public static void StampaArray<T>(T[] array)
    {
        string risultato = "";

        foreach (T elemento in array)
            risultato += elemento.ToString() + "\n";

        UnityEngine.Debug.Log("ARRAY STAMPA: " + risultato);
    }

    public static bool IsArrayTrue(bool[] array1)
    {
        for (int i = 0; i < array1.Length; i++)
            if (!array1[i]) return false;
        return true;
    }

    public static bool IsTrue(this bool[] array)
    {
        for (int i = 0; i < array.Length; i++)
            if (!array[i]) return false;
        return true;
    }

    public static bool IsFalse(this bool[] array)
    {
        for (int i = 0; i < array.Length; i++)
            if (array[i]) return false;
        return true;
    }

    #endregion

    #region null
    public static T[] EliminaValoriNullDaArray<T>(T[] array)
    {
        if (typeof(T).IsClass)
            array = array.Where(elemento => elemento != null).ToArray();
        return array;
    }
    #endregion
    #endregion

    public static List<T> FindObjectsOfTypeAll<T>()
    {
        return Resources.FindObjectsOfTypeAll(typeof(T)).OfType<T>().ToList();
    }

    #region mischia

    public static void Mischia<T>(this List<T> lista)
    {
        int n = lista.Count;
        while (n > 1)
        {
            n--;
            int k = UnityEngine.Random.Range(0, n + 1);
            T value = lista[k];
            lista[k] = lista[n];
            lista[n] = value;
        }
    }

    public static void Mischia<T>(this T[] array)
    {
        IList<T> list = array;
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = UnityEngine.Random.Range(0, n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    #endregion

    #region scorri
    /// <summary>Come shift, ma prende il primo elemento e lo mette in fondo</summary>
    /// <para name="loop">Se questo parametro è impostato su false, prenderà l'ultimo elemento della lista e lo porterà in prima posizione, se impostato su true, prendera il primo elemento della lista e lo portera in fondo</para>
    public static void Shift<T>(this T[] array, bool loop = false, bool indietreggia = false)
    {
        if (array.Length <= 1) return;

        if (loop)
        {
            if (indietreggia)
            {
                T[] temporanesa = new T[array.Length];
                for (int i = 0; i < array.Length; i++)
                {
                    temporanesa[i] = array[i];
                }

                for (int i = 0; i < array.Length; i++)
                {
                    if (i == array.Length - 1)
                        array[0] = temporanesa[i];
                    else
                        array[i + 1] = temporanesa[i];
                }
            }
            else
            {
                T[] temporanesa = new T[array.Length];
                for (int i = 0; i < array.Length; i++)
                {
                    temporanesa[i] = array[i];
                }

                for (int i = 0; i < array.Length; i++)             
                {
                    if (i == 0)
                        array[array.Length - 1] = temporanesa[i];
                    else
                        array[i - 1] = temporanesa[i];
                }
            }


        }
        else
        {
            T temporanesa;
            if (indietreggia)
            {
                temporanesa = array[0];
                for (int i = 0; i < array.Length; i++)
                {
                    if (i == array.Length - 1) array[i] = temporanesa;
                    else array[i] = array[i + 1];
                }
            }
            else
            {
                temporanesa = array[array.Length - 1];
                for (int i = array.Length - 1; i > 0; i--)
                {
                    array[i] = array[i - 1];
                }
                array[0] = temporanesa;

            }

        }


    }
    public static void Shift<T>(this List<T> array, bool loop = false, bool indietreggia = false)
    {
        if (array.Count <= 1) return;

        T temporanesa;
        // Come l'array: loop porta il primo in fondo, senza loop l'ultimo in prima posizione; indietreggia inverte il verso
        if (loop != indietreggia)
        {
            temporanesa = array[0];
            for (int i = 0; i < array.Count; i++)
            {
                if (i == array.Count - 1) array[i] = temporanesa;
                else array[i] = array[i + 1];
            }
        }
        else
        {
            temporanesa = array[array.Count - 1];
            for (int i = array.Count - 1; i > 0; i--)
            {
                array[i] = array[i - 1];
            }
            array[0] = temporanesa;

        }
    }

    #endregion

    #region ordina

    public static void Ordina<T>(this List<T> lista, Comparison<T> metodoPerParagonare) => lista.Sort(metodoPerParagonare);


    public static void Ordina<T>(this T[] array, Comparison<T> metodoPerParagonare) => Array.Sort(array, metodoPerParagonare);

    #endregion

    #region vector

    #region centro
    /// <summary>Prende in array di vettori 3D e restituisce la posizione piu vicina a tutte le altre posizioni del array (sara la media di tutte)</summary>
    public static Vector3 Centroide(Vector3[] vettori)
    {
        if (vettori.Length == 0)
            return Vector3.zero;

        Vector3 somma = Vector3.zero;

        foreach (Vector3 vettore in vettori)
            somma += vettore;

        return somma / vettori.Length;
    }


    /// <summary>Restituisce il punto medio tra 2 Vector3</summary>
    public static Vector3 PuntoMedio(Vector3 vettoreUno, Vector3 vettoreDue)
    {
        return Vector3.Lerp(vettoreUno, vettoreDue, .5f);
    }

    #endregion

    #region conversione

    public static Vector3[] ConvertiInVector3(this Transform[] arrayTransform)
    {
        List<Vector3> vettori = new List<Vector3>();

        for (int i = 0; i < arrayTransform.Length; i++)
            vettori.Add(arrayTransform[i].position);

        return vettori.ToArray();
    }

    #endregion

    #region inverti



    public static Vector3 InvertiComponente(this Vector3 vettore, Asse asse)
    {
        switch (asse)
        {
            case Asse.X:
                vettore = vettore.InvertiX();
                break;
            case Asse.Y:
                vettore = vettore.InvertiY();
                break;
            case Asse.Z:
                vettore = vettore.InvertiZ();
                break;
        }
        return vettore;
    }

    public static Vector3 InvertiX(this Vector3 vettore)
    {
        vettore.x *= -1;
        return vettore;
    }

    public static Vector3 InvertiY(this Vector3 vettore)
    {
        vettore.y *= -1;
        return vettore;
    }

    public static Vector3 InvertiZ(this Vector3 vettore)
    {
        vettore.z *= -1;
        return vettore;
    }

    public static Vector2 InvertiComponente(this Vector2 vettore, Asse asse)
    {
        switch (asse)
        {
            case Asse.X:
                vettore = vettore.InvertiX();
                break;
            case Asse.Y:
                vettore = vettore.InvertiY();
                break;
        }
        return vettore;
    }

    public static Vector2 InvertiX(this Vector2 vettore)
    {
        vettore.x *= -1;
        return vettore;
    }

    public static Vector2 InvertiY(this Vector2 vettore)
    {
        vettore.y *= -1;
        return vettore;
    }

    /// <summary>Funziona solo con Vector3</summary>
    public static Vector3 Inverti(this Vector3 vettore)
    {
        vettore *= -1;
        return vettore;
    }

    /// <summary>Funziona solo con Vector2</summary>
    public static Vector2 Inverti(this Vector2 vettore)
    {
        vettore *= -1;
        return vettore;
    }

    #endregion

    #region valore assoluto

    public static Vector3 Abs(this Vector3 vettore)
    {
        vettore.x = Mathf.Abs(vettore.x);
        vettore.y = Mathf.Abs(vettore.y);
        vettore.z = Mathf.Abs(vettore.z);

        return vettore;
    }

    public static Vector2 Abs(this Vector2 vettore)
    {
        vettore.x = Mathf.Abs(vettore.x);
        vettore.y = Mathf.Abs(vettore.y);

        return vettore;
    }

    #endregion

    #region distanza

    public static float Distanza2D(Vector3 a, Vector3 b, Asse asseDaEscludere = Asse.Z)
    {
        switch (asseDaEscludere)
        {
            case Asse.X:
                return Vector3.Distance(a.AzzeraAsseX(), b.AzzeraAsseX());
            case Asse.Y:
                return Vector3.Distance(a.AzzeraAsseY(), b.AzzeraAsseY());
            case Asse.Z:
                return Vector3.Distance(a.AzzeraAsseZ(), b.AzzeraAsseZ());
        }

        return Vector3.Distance(a, b);

    }
    #endregion

    #region limita

    public static Vector3 Limita(this Vector3 vector3, Asse asseDaLimitare, float valoreMinimo, float valoreMassimo)
    {
        switch (asseDaLimitare)
        {
            case Asse.X:
                vector3 = vector3.LimitaX(valoreMinimo, valoreMassimo);
                break;

            case Asse.Y:
                vector3 = vector3.LimitaY(valoreMinimo, valoreMassimo);
                break;

            case Asse.Z:
                vector3 = vector3.LimitaZ(valoreMinimo, valoreMassimo);
                break;
        }

        return vector3;
    }

    public static Vector3 LimitaX(this Vector3 vector3, float valoreMinimo, float valoreMassimo)
    {
        if (vector3.x > valoreMassimo)
        {
            vector3.x = valoreMassimo;
        }
        else if (vector3.x < valoreMinimo)
        {
            vector3.x = valoreMinimo;
        }

        return vector3;
    }

    public static Vector3 LimitaY(this Vector3 vector3, float valoreMinimo, float valoreMassimo)
    {
        if (vector3.y > valoreMassimo)
        {
            vector3.y = valoreMassimo;
        }
        else if (vector3.y < valoreMinimo)
        {
            vector3.y = valoreMinimo;
        }

        return vector3;
    }

    public static Vector3 LimitaZ(this Vector3 vector3, float valoreMinimo, float valoreMassimo)
    {
        if (vector3.z > valoreMassimo)
        {
            vector3.z = valoreMassimo;
        }
        else if (vector3.z < valoreMinimo)
        {
            vector3.z = valoreMinimo;
        }

        return vector3;
    }

    #endregion

    #region azzera

    public static Vector3 AzzeraAsse(this Vector3 vector3, Asse asseDaEscludere = Asse.Z)
    {
        if (asseDaEscludere == Asse.X) vector3.x = 0;
        if (asseDaEscludere == Asse.Y) vector3.y = 0;
        if (asseDaEscludere == Asse.Z) vector3.z = 0;

        return vector3;
    }

    public static Vector3 AzzeraAsseX(this Vector3 vector3)
    {
        vector3.x = 0;
        return vector3;
    }

    public static Vector3 AzzeraAsseY(this Vector3 vector3)
    {
        vector3.y = 0;
        return vector3;
    }

    public static Vector3 AzzeraAsseZ(this Vector3 vector3)
    {
        vector3.z = 0;
        return vector3;
    }

    #endregion

    #region moltiplica

    public static Vector3 Moltiplica(this Vector3 vettore1, Vector3 vettoreMoltiplicando)
    {
        var risultato = new Vector3();
        risultato.x = vettore1.x * vettoreMoltiplicando.x;
        risultato.y = vettore1.y * vettoreMoltiplicando.y;
        risultato.z = vettore1.z * vettoreMoltiplicando.z;
        return risultato;
    }

    public static Vector2 Moltiplica(this Vector2 vettore1, Vector2 vettoreMoltiplicando)
    {
        var risultato = new Vector2();
        risultato.x = vettore1.x * vettoreMoltiplicando.x;
        risultato.y = vettore1.y * vettoreMoltiplicando.y;
        return risultato;
    }

    #endregion

    #region modifica

    public static Vector3 Modifica(this Vector3 vector3, Asse asseDaModificare, float valore)
    {
        switch (asseDaModificare)
        {
            case Asse.X:
                vector3 = vector3.ModificaX(valore);
                break;

            case Asse.Y:
                vector3 = vector3.ModificaY(valore);
                break;

            case Asse.Z:
                vector3 = vector3.ModificaZ(valore);
                break;
        }

        return vector3;
    }

    public static Vector3 ModificaX(this Vector3 vector3, float valore)
    {
        vector3.x = valore;
        return vector3;
    }

    public static Vector3 ModificaY(this Vector3 vector3, float valore)
    {
        vector3.y = valore;
        return vector3;
    }

    public static Vector3 ModificaZ(this Vector3 vector3, float valore)
    {
        vector3.z = valore;
        return vector3;
    }


    public static Vector2 Modifica(this Vector2 vector2, Asse asseDaModificare, float valore)
    {
        switch (asseDaModificare)
        {
            case Asse.X:
                vector2 = vector2.ModificaX(valore);
                break;

            case Asse.Y:
                vector2 = vector2.ModificaY(valore);
                break;
        }

        return vector2;
    }

    public static Vector2 ModificaX(this Vector2 vector2, float valore)
    {
        vector2.x = valore;
        return vector2;
    }

    public static Vector2 ModificaY(this Vector2 vector2, float valore)
    {
        vector2.y = valore;
        return vector2;
    }

    #endregion

    #region aggiungi

    public static Vector3 Aggiungi(this Vector3 vector3, Asse asseDaModificare, float valore)
    {
        switch (asseDaModificare)
        {
            case Asse.X:
                vector3 = vector3.AggiungiX(valore);
                break;

            case Asse.Y:
                vector3 = vector3.AggiungiY(valore);
                break;

            case Asse.Z:
                vector3 = vector3.AggiungiZ(valore);
                break;
        }

        return vector3;
    }

    public static Vector3 AggiungiX(this Vector3 vector3, float valore)
    {
        vector3.x += valore;
        return vector3;
    }

    public static Vector3 AggiungiY(this Vector3 vector3, float valore)
    {
        vector3.y += valore;
        return vector3;
    }

    public static Vector3 AggiungiZ(this Vector3 vector3, float valore)
    {
        vector3.z += valore;
        return vector3;
    }


    public static Vector2 Aggiungi(this Vector2 vector2, Asse asseDaModificare, float valore)
    {
        switch (asseDaModificare)
        {
            case Asse.X:
                vector2 = vector2.AggiungiX(valore);
                break;

            case Asse.Y:
                vector2 = vector2.AggiungiY(valore);
                break;
        }

        return vector2;
    }

    public static Vector2 AggiungiX(this Vector2 vector2, float valore)
    {
        vector2.x += valore;
        return vector2;
    }

    public static Vector2 AggiungiY(this Vector2 vector2, float valore)
    {
        vector2.y += valore;
        return vector2;
    }
    #endregion

    #region Conversione tra 2 e 3

    public static Vector2 ToVector2(this Vector3 vector3, Asse asseDaEliminare = Asse.Z)
    {
        Vector2 vector2 = new Vector2();
        switch (asseDaEliminare)
        {
            case Asse.Z:
                vector2.x = vector3.x;
                vector2.y = vector3.y;
                break;

            case Asse.Y:
                vector2.x = vector3.x;
                vector2.y = vector3.z;
                break;

            case Asse.X:
                vector2.x = vector3.y;
                vector2.y = vector3.z;
                break;
        }

        return vector2;
    }

    public static Vector3 ToVector3(this Vector2 vector2, Asse asseDaAggiungere = Asse.Z)
    {
        Vector3 vector3 = new Vector3();
        switch (asseDaAggiungere)
        {
            case Asse.Z:
                vector3.x = vector2.x;
                vector3.y = vector2.y;
                break;

            case Asse.Y:
                vector3.x = vector2.x;
                vector3.z = vector2.y;
                break;

            case Asse.X:
                vector3.y = vector2.x;
                vector3.z = vector2.y;
                break;
        }

        return vector3;
    }

    #endregion

    #region Angoli

    public static float Angle360(Vector3 from, Vector3 to, Vector3 axis, bool normalizzoVettori = true, bool antiorario = false)
    {
        if (normalizzoVettori)
        {
            from.Normalize();
            to.Normalize();
        }

        float angolo360;
        var angolo = Vector3.Angle(from, to);
        var cross = Vector3.Cross(from, to);

        if (Vector3.Dot(axis, cross) < 0)
            angolo360 = 360 - angolo;
        else angolo360 = angolo;

        if (antiorario)
            return 360 - angolo360;
        else return angolo360;
    }

    public static float Angolo360ToSigned(float angolo)
    {
        if (angolo > 180) angolo -= 360;
        return angolo;
    }

    public static float AngoloSignedTo360(float angolo)
    {
        if (angolo < 0) angolo += 360;
        return angolo;
    }
    #endregion

    #region Prendi Posizioni

    #region Coordinata Maggiore
    /// <summary>Prende 2 posizioni e restituisce quella con la X maggiore</summary>
    public static Vector3 PrendiPosizioneConCoordinataMaggioreX(Vector3 posizioneUno, Vector3 posizioneDue)
    {
        var posizioneDaRitornare = posizioneUno;

        if (posizioneUno.x < posizioneDue.x)
            posizioneDaRitornare = posizioneDue;

        return posizioneDaRitornare;
    }
    /// <summary>Prende 2 posizioni e restituisce quella con la Y maggiore</summary>
    public static Vector3 PrendiPosizioneConCoordinataMaggioreY(Vector3 posizioneUno, Vector3 posizioneDue)
    {
        var posizioneDaRitornare = posizioneUno;

        if (posizioneUno.y < posizioneDue.y)
            posizioneDaRitornare = posizioneDue;

        return posizioneDaRitornare;
    }
    /// <summary>Prende 2 posizioni e restituisce quella con la Z maggiore</summary>
    public static Vector3 PrendiPosizioneConCoordinataMaggioreZ(Vector3 posizioneUno, Vector3 posizioneDue)
    {
        var posizioneDaRitornare = posizioneUno;

        if (posizioneUno.z < posizioneDue.z)
            posizioneDaRitornare = posizioneDue;

        return posizioneDaRitornare;
    }

    /// <summary>Prende 2 posizioni e restituisce quella con la coordinata richiesta maggiore, se hanno la stessa coordinata, restituisce la prima</summary>
    public static Vector3 PrendiPosizioneConCoordinataMaggiore(Vector3 posizioneUno, Vector3 posizioneDue, Asse asse)
    {
        switch (asse)
        {
            case Asse.X:
                return PrendiPosizioneConCoordinataMaggioreX(posizioneUno, posizioneDue);
            case Asse.Y:
                return PrendiPosizioneConCoordinataMaggioreY(posizioneUno, posizioneDue);

            case Asse.Z:
                return PrendiPosizioneConCoordinataMaggioreZ(posizioneUno, posizioneDue);
        }

        return Vector3.zero;
    }

    #endregion

    #region Coordinata Minore
    /// <summary>Prende 2 posizioni e restituisce quella con la X minore</summary>
    public static Vector3 PrendiPosizioneConCoordinataMinoreX(Vector3 posizioneUno, Vector3 posizioneDue)
    {
        var posizioneDaRitornare = posizioneUno;

        if (posizioneUno.x > posizioneDue.x)
            posizioneDaRitornare = posizioneDue;

        return posizioneDaRitornare;
    }
    /// <summary>Prende 2 posizioni e restituisce quella con la Y minore</summary>
    public static Vector3 PrendiPosizioneConCoordinataMinoreY(Vector3 posizioneUno, Vector3 posizioneDue)
    {
        var posizioneDaRitornare = posizioneUno;

        if (posizioneUno.y > posizioneDue.y)
            posizioneDaRitornare = posizioneDue;

        return posizioneDaRitornare;
    }
    /// <summary>Prende 2 posizioni e restituisce quella con la Z minore</summary>
    public static Vector3 PrendiPosizioneConCoordinataMinoreZ(Vector3 posizioneUno, Vector3 posizioneDue)
    {
        var posizioneDaRitornare = posizioneUno;

        if (posizioneUno.z > posizioneDue.z)
            posizioneDaRitornare = posizioneDue;

        return posizioneDaRitornare;
    }
    /// <summary>Prende 2 posizioni e restituisce quella con la coordinata richiesta minore, se hanno la stessa coordinata, restituisce la prima</summary>
    public static Vector3 PrendiPosizioneConCoordinataMinore(Vector3 posizioneUno, Vector3 posizioneDue, Asse asse)
    {
        switch (asse)
        {
            case Asse.X:
                return PrendiPosizioneConCoordinataMinoreX(posizioneUno, posizioneDue);

            case Asse.Y:
                return PrendiPosizioneConCoordinataMinoreY(posizioneUno, posizioneDue);

            case Asse.Z:
                return PrendiPosizioneConCoordinataMinoreZ(posizioneUno, posizioneDue);
        }

        return Vector3.zero;
    }

    #endregion

    #region Prendi Coordinata
    /// <summary>Mi prende X minore tra due posizioni e la restituisce</summary>
    public static float PrendiCoordinataMinoreX(Vector3 posizioneUno, Vector3 posizioneDue)
    {
        return PrendiPosizioneConCoordinataMinoreX(posizioneUno, posizioneDue).x;
    }
    /// <summary>Mi prende Y minore tra due posizioni e la restituisce</summary>
    public static float PrendiCoordinataMinoreY(Vector3 posizioneUno, Vector3 posizioneDue)
    {
        return PrendiPosizioneConCoordinataMinoreY(posizioneUno, posizioneDue).y;
    }

    /// <summary>Mi prende Z minore tra due posizioni e la restituisce</summary>
    public static float PrendiCoordinataMinoreZ(Vector3 posizioneUno, Vector3 posizioneDue)
    {
        return PrendiPosizioneConCoordinataMinoreZ(posizioneUno, posizioneDue).z;
    }

    /// <summary>Mi prende la coordinata scelta minore tra due posizioni e la restituisce</summary>
    public static float PrendiCoordinataMinore(Vector3 posizioneUno, Vector3 posizioneDue, Asse asse)
    {
        var posizione = PrendiPosizioneConCoordinataMinore(posizioneUno, posizioneDue, asse);
        switch (asse)
        {
            case Asse.X:
                return posizione.x;
            case Asse.Y:
                return posizione.y;
            default:
                return posizione.z;
        }
    }
    /// <summary>Mi prende X maggiore tra due posizioni e la restituisce</summary>
    public static float PrendiCoordinataMaggioreX(Vector3 posizioneUno, Vector3 posizioneDue)
    {
        return PrendiPosizioneConCoordinataMaggioreX(posizioneUno, posizioneDue).x;
    }
    /// <summary>Mi prende Y maggiore tra due posizioni e la restituisce</summary>
    public static float PrendiCoordinataMaggioreY(Vector3 posizioneUno, Vector3 posizioneDue)
    {
        return PrendiPosizioneConCoordinataMaggioreY(posizioneUno, posizioneDue).y;
    }

    /// <summary>Mi prende Z maggiore tra due posizioni e la restituisce</summary>
    public static float PrendiCoordinataMaggioreZ(Vector3 posizioneUno, Vector3 posizioneDue)
    {
        return PrendiPosizioneConCoordinataMaggioreZ(posizioneUno, posizioneDue).z;
    }

    /// <summary>Mi prende la coordinata scelta maggiore tra due posizioni e la restituisce</summary>
    public static float PrendiCoordinataMaggiore(Vector3 posizioneUno, Vector3 posizioneDue, Asse asse)
    {
        var posizione = PrendiPosizioneConCoordinataMaggiore(posizioneUno, posizioneDue, asse);
        switch (asse)
        {
            case Asse.X:
                return posizione.x;
            case Asse.Y:
                return posizione.y;
            default:
                return posizione.z;
        }
    }
    #endregion

    #endregion

    #region Prendi lista di posizioni

    #region All
    /// <summary>Presa in input una posizione e un array di GameObject, la funzione restituisce quale di questi è il più vicino alla posizione presa in input</summary>
    public static GameObject TrovaPiuVicino(Vector3 posizione, GameObject[] lista)
    {
        GameObject piuVicino = null;
        float distanzaMinima = Mathf.Infinity;

        foreach (GameObject oggetto in lista)
        {
            float distanza = Vector3.Distance(posizione, oggetto.transform.position);
            if (distanza < distanzaMinima)
            {
                distanzaMinima = distanza;
                piuVicino = oggetto;
            }
        }

        return piuVicino;
    }

    /// <summary>Presa in input una posizione e un array di transform, la funzione restituisce quale di questi è il più vicino alla posizione presa in input</summary>
    public static GameObject TrovaPiuVicino(Vector3 posizione, Transform[] listaTransform)
    {
        GameObject piuVicino = null;
        float distanzaMinima = Mathf.Infinity;

        foreach (Transform transform in listaTransform)
        {
            float distanza = Vector3.Distance(posizione, transform.position);
            if (distanza < distanzaMinima)
            {
                distanzaMinima = distanza;
                piuVicino = transform.gameObject;
            }
        }

        return piuVicino;
    }

    /// <summary>Dato un array di script, restituisce il GameObject più vicino alla posizione</summary>
    public static GameObject TrovaPiuVicino(Vector3 posizione, MonoBehaviour[] listaScript)
    {
        GameObject piuVicino = null;
        float distanzaMinima = Mathf.Infinity;

        for (int i = 0; i < listaScript.Length; i++)
        {
            float distanza = Vector3.Distance(posizione, listaScript[i].transform.position);
            if (distanza < distanzaMinima)
            {
                distanzaMinima = distanza;
                piuVicino = listaScript[i].gameObject;
            }
        }

        return piuVicino;
    }

    public static GameObject TrovaPiuVicino(Vector3 posizione, List<GameObject> listaOggetti)
    {
        return TrovaPiuVicino(posizione, listaOggetti.ToArray());
    }

    public static GameObject TrovaPiuVicino(Vector3 posizione, List<Transform> listaTransform)
    {
        return TrovaPiuVicino(posizione, listaTransform.ToArray());
    }

    public static GameObject TrovaPiuVicino(Vector3 posizione, List<MonoBehaviour> listaScript)
    {
        return TrovaPiuVicino(posizione, listaScript.ToArray());
    }

    #endregion

    #region Box/Sfera
    public static bool IsInside(this Vector3 posizione, Box box)
    {
        return box.IsPositionInside(posizione);

    }

    public static bool IsInside(this Vector3 posizione, Sfera sfera, bool superficieConsiderataInterno = true)
    {
        return posizione.IsInside(sfera.origineSfera, sfera.raggioSfera, superficieConsiderataInterno);
    }

    public static bool IsInside(this Vector3 posizione, Vector3 centroSfera, float raggioSfera, bool superficieConsiderataInterno = true)
    {
        var diff = posizione - centroSfera;
        var distanzaDalCentro = Mathf.Sqrt(Mathf.Pow(diff.x, 2) + Mathf.Pow(diff.y, 2) + Mathf.Pow(diff.z, 2));

        if (superficieConsiderataInterno)
            return distanzaDalCentro <= raggioSfera;
        else
            return distanzaDalCentro < raggioSfera;

    }
    #endregion

    /// <summary>Trova la posizione su una griglia invisibile</summary>
    /// <param name="posizione">La posizione da snappare</param>
    /// <param name="dimensioneGriglia">Quanto è grande la griglia.
    /// <para>Se la griglia è 5, e si vuole trovare la posizione della griglia di quanto si trova a 1,  ex: 5, 5 </para>
    /// <para>Se si trova a 7, ex: 5, 10</para>
    /// <para>Se si trova a 12, ex: 15, 10 </para>
    /// </param>
    public static Vector2 Snap(this Vector2 punto, float dimensioneGrigliaX, float dimensioneGrigliaY, TipoSnap tipoSnap = TipoSnap.Snap)
    {
        var vettoreSnappato = punto;

        vettoreSnappato.x = Snap(vettoreSnappato.x, dimensioneGrigliaX, tipoSnap);
        vettoreSnappato.y = Snap(vettoreSnappato.y, dimensioneGrigliaY, tipoSnap);

        return vettoreSnappato;
    }

    public static Vector3 Snap(this Vector3 punto, float dimensioneGrigliaX, float dimensioneGrigliaY, float dimensioneGrigliaZ, TipoSnap tipoSnap = TipoSnap.Snap)
    {
        var vettoreSnappato = punto;

        vettoreSnappato.x = Snap(vettoreSnappato.x, dimensioneGrigliaX, tipoSnap);
        vettoreSnappato.y = Snap(vettoreSnappato.y, dimensioneGrigliaY, tipoSnap);
        vettoreSnappato.z = Snap(vettoreSnappato.z, dimensioneGrigliaZ, tipoSnap);

        return vettoreSnappato;
    }

    /// <summary>Trova la posizione su una griglia invisibile</summary>
    /// <param name="posizione">La posizione da snappare</param>
    /// <param name="dimensioneGriglia">Quanto è grande la griglia.
    /// <para>Se la griglia è 5, e si vuole trovare la posizione della griglia di quanto si trova a 1,  ex: 5, 5 </para>
    /// <para>Se si trova a 7, ex: 5, 10</para>
    /// <para>Se si trova a 12, ex: 15, 10 </para>
    /// </param>
    public static float Snap(this float coordinata, float dimensioneGriglia, TipoSnap tipoSnap = TipoSnap.Snap)
    {
        var gridWidth = dimensioneGriglia;
        var valoreSnappatoRispettoAlleCoordinateDellaGriglia = Mathf.RoundToInt(coordinata / gridWidth) * gridWidth;
        var coordinataLocale = coordinata - valoreSnappatoRispettoAlleCoordinateDellaGriglia;
        var halfGridWidth = gridWidth / 2f;

        var snappatoAllositoDellaGriglia = coordinataLocale >= -halfGridWidth && coordinataLocale < halfGridWidth;
        if (tipoSnap == TipoSnap.Ceil)
            return snappatoAllositoDellaGriglia ? valoreSnappatoRispettoAlleCoordinateDellaGriglia + halfGridWidth : valoreSnappatoRispettoAlleCoordinateDellaGriglia + dimensioneGriglia;

        return snappatoAllositoDellaGriglia ? valoreSnappatoRispettoAlleCoordinateDellaGriglia - halfGridWidth : valoreSnappatoRispettoAlleCoordinateDellaGriglia;
    }

    public static float OneMinus(this float numero)
    {
        return 1 - numero;
    }

    public static float Modulo(this float numero, float numeroDaDividere)
    {
        float divisione = numero / numeroDaDividere;
        double calcoloModulo = (divisione - Mathf.Floor(divisione));
        return (float)(calcoloModulo * numeroDaDividere);


    }

    public static bool IsUgualeApprossivamente(this Vector3 vettore, Vector3 vettoreDaConfrontare, float differenzaMassimaX = .1f, float differenzaMassimaY = .1f, float differenzaMassimaZ = .1f)
    {
        var diffVetX = Mathf.Abs(vettore.x - vettoreDaConfrontare.x);
        var diffVetY = Mathf.Abs(vettore.y - vettoreDaConfrontare.y);
        var diffVetZ = Mathf.Abs(vettore.z - vettoreDaConfrontare.z);

        return (diffVetX <= differenzaMassimaX) && (diffVetY <= differenzaMassimaY) && (diffVetZ <= differenzaMassimaZ);
    }

    public static bool IsUgualeApprossivamente(this Vector3 vettore, Vector3 vettoreDaConfrontare, float differenzaMassima)
    {
        return vettore.IsUgualeApprossivamente(vettoreDaConfrontare, differenzaMassima, differenzaMassima, differenzaMassima);
    }

    public static bool IsPari(this int numero)
    {
        return numero % 2 == 0;
    }

    public static bool IsDispari(this int numero)
    {
        return !numero.IsPari();
    }

    #endregion

    #endregion

    #region Debug
    public static void DrawPoint(Vector3 posizione, Color colore, float lunghezzaAssi = .3f)
    {
        var posizioneXDestra = posizione + Vector3.right * lunghezzaAssi;
        var posizioneXSinistra = posizione + Vector3.left * lunghezzaAssi;
        var posizioneYAlto = posizione + Vector3.up * lunghezzaAssi;
        var posizioneYBasso = posizione + Vector3.down * lunghezzaAssi;
        var posizioneZAvanti = posizione + Vector3.forward * lunghezzaAssi;
        var posizioneZIndietro = posizione + Vector3.back * lunghezzaAssi;


        Debug.DrawLine(posizioneXSinistra, posizioneXDestra, colore);
        Debug.DrawLine(posizioneYBasso, posizioneYAlto, colore);
        Debug.DrawLine(posizioneZAvanti, posizioneZIndietro, colore);
    }
    #endregion

    #region RandomNumber

    /// <summary>Genera un numero casuale tra due numeri escludendone uno
    /// <para> RandomEscludiNumero(uno, quattro, (quello che vuoi escludere), (tentativi massimi </para>
    /// </summary>
    public static int RandomEscludiNumero(int minimo, int massimo, int numeroDaEscludere, int tentativiMassimi = 100)
    {
        for (int i = 0; i < tentativiMassimi; i++)
        {
            var generaNumeroCasuale = UnityEngine.Random.Range(minimo, massimo);

            if (generaNumeroCasuale != numeroDaEscludere)
                return generaNumeroCasuale;

        }

        return numeroDaEscludere + 1;
    }

    #endregion

    #region RandomInside/OnSphere/Box

    #region InsideBox
    /// <summary>Se diamo in input una box, restituisce un punto all'interno, random di quella box</summary>
    public static Vector3 RandomInsideBox(Box box)
    {
        float xRandomizzato, yRandomizzato, zRandomizzato;

        box.Aggiorna();
        xRandomizzato = UnityEngine.Random.Range(box.xMinima, box.xMassima);
        yRandomizzato = UnityEngine.Random.Range(box.yMinima, box.yMassima);
        zRandomizzato = UnityEngine.Random.Range(box.zMinima, box.zMassima);

        return new Vector3(xRandomizzato, yRandomizzato, zRandomizzato);
    }

    public static Vector3 RandomInsideBox(float xMinima, float xMassima, float yMinima, float yMassima, float zMinima, float zMassima)
    {
        Box box = new Box { tipoBox = Box.TipoBox.Coordinate, xMinima = xMinima, xMassima = xMassima, yMinima = yMinima, yMassima = yMassima, zMinima = zMinima, zMassima = zMassima };
        return RandomInsideBox(box);
    }

    public static Vector3 RandomInsideBox(float xMinima, float xMassima, float yMinima, float yMassima)
    {
        return RandomInsideBox(xMinima, xMassima, yMinima, yMassima, 0, 0);
    }

    /// <summary>Se diamo in input le posizioni di 2 angoli come se noi guardassimo nel centro della scena, mi restituisce un punto random all'interno di queste posizioni</summary>
    public static Vector3 RandomInsideBox(Vector3 verticeUno, Vector3 verticeDue)
    {
        return RandomInsideBox(new Box { tipoBox = Box.TipoBox.Vertici, verticeAngoloUno = verticeUno, verticeAngoloDue = verticeDue });
    }

    /// <summary>PARTI DA VERTICE UNO E DIMMI SE VUOI CHE SU X E SU Y è LIMITATO O ILLIMITATO, spunta le caselle */
    /// Mi posizioni degli oggetti random all'interno di un'area limitata e a seconda se voglio che le cofine della box siano limitanti o meno;
    /// Avendo anche attivo un parametro che ti fa innalzare la box dalla sua Y iniziale a quella che vorrai
    /// /// </summary>
    public static Vector3[] RandomInsideBox(int numeroPosizioniDaGenerare, float distanzaMinimaTraPosizioni, Box box, int tentativiMassimi = 100)
    {
        return GeneraPosizioniCasuali(numeroPosizioniDaGenerare, distanzaMinimaTraPosizioni, TipoPosizioneRandom.InsideBox, box: box, tentativiMassimi: tentativiMassimi);
    }

    /// <summary>Come RandomInside3DColliderPosition, specifico però se non voglio che va tra determinate posizioni, e le genera lontano da esse  */
    public static Vector3 RandomInsideBox(Vector3 posizioneDaNonIntersecare, float raggioPosizioniDaNonIntersecare, Box box, int tentativiMassimi = 100)
    {
        return RandomInsideBox(new Vector3[] { posizioneDaNonIntersecare }, raggioPosizioniDaNonIntersecare, box, tentativiMassimi);
    }

    /// <summary>Come RandomInside3DColliderPosition, specifico però se non voglio che va tra determinate posizioni, e le genera lontano da esse  */
    public static Vector3 RandomInsideBox(Vector3[] posizioniDaNonIntersecare, float raggioPosizioniDaNonIntersecare, Box box, int tentativiMassimi = 100)
    {
        var posizioneCasuale = RandomInsideBox(1, raggioPosizioniDaNonIntersecare, box, tentativiMassimi)[0];

        var inoltraRichiesta = posizioniDaNonIntersecare != null && posizioniDaNonIntersecare.Length > 0;

        if (inoltraRichiesta)
        {
            for (int i = 0; i < posizioniDaNonIntersecare.Length; i++)
            {
                var raggio = posizioneCasuale.IsInside(posizioniDaNonIntersecare[i], raggioPosizioniDaNonIntersecare);

                if (raggio && tentativiMassimi > 0)
                {
                    posizioneCasuale = RandomInsideBox(posizioniDaNonIntersecare, raggioPosizioniDaNonIntersecare, box, tentativiMassimi - 1);
                    break;
                }

            }
        }

        return posizioneCasuale;
    }

    #endregion

    #region InsideSphere

    public static Vector3 RandomInsideSphere(Sfera sfera)
    {
        return RandomInsideSphere(sfera.origineSfera, sfera.raggioSfera);
    }

    /// <summary>Prendi un centro di una sfera e un raggio, e lo ritorna in una posizione random dentro di essa</summary>
    public static Vector3 RandomInsideSphere(Vector3 origineSfera, float raggioSfera)
    {
        Vector3 posizioneRandomizzata = UnityEngine.Random.insideUnitSphere * raggioSfera;

        posizioneRandomizzata += origineSfera;

        return posizioneRandomizzata;
    }

    public static Vector3[] RandomInsideSphere(int numeroPosizioniDaGenerare, float distanzaMinimaTraPosizioni, Sfera sfera, int tentativiMassimi = 100)
    {
        return GeneraPosizioniCasuali(numeroPosizioniDaGenerare, distanzaMinimaTraPosizioni, TipoPosizioneRandom.InsideSphere, sfera: sfera, tentativiMassimi: tentativiMassimi);
    }
    #endregion

    #region OnSphere

    public static Vector3 RandomOnSphere(Sfera sfera)
    {
        return RandomOnSphere(sfera.origineSfera, sfera.raggioSfera);
    }

    /// <summary>Prendi un centro di una sfera e un raggio, e lo ritorna in una posizione random sul bordo di essa</summary>
    public static Vector3 RandomOnSphere(Vector3 origineSfera, float raggioSfera)
    {
        Vector3 posizioneRandomizzata = UnityEngine.Random.onUnitSphere * raggioSfera;

        posizioneRandomizzata += origineSfera;

        return posizioneRandomizzata;
    }

    /// <summary>Generami posizioni random all'interno di una sfera 3D, controllando però che non intersechino l'una con l'altra</summary>
    /// <param> /// <param name="sfera">Qui si inseriscono i parametri della sfera, con il parametro "Raggio" si inserisce il raggio della sfera </param>
    /// <param name="numeroPosizioniDaGenerare">// Numero di posizioni che voglio generare</param> /// <param name="distanzaMinimaTraPosizioni">// Quanto sono distanti al massimo queste posizioni , se voglio che sono più vicine tra loro metto una distanza bassa, se voglio che sono distanti di brutto metto una distanza alta , non va superata la grandezza di questi oggetti</param>/// <param name="tentativiMassimi">// QUESTO RIGUARDA IL "SCEGLI A CASO", se vuoi che la funzione tenti più volte se riesce a trovare dei posti non intersecanti con altri, mettici numeri alti, diversamente se non ti interessa se possono intersecarne qualcheduno mettici 0</param>
    /// </summary>
    public static Vector3[] RandomOnSphere(int numeroPosizioniDaGenerare, float distanzaMinimaTraPosizioni, Sfera sfera, int tentativiMassimi = 100)
    {
        return GeneraPosizioniCasuali(numeroPosizioniDaGenerare, distanzaMinimaTraPosizioni, TipoPosizioneRandom.OnSphere, sfera: sfera, tentativiMassimi: tentativiMassimi);
    }
    #endregion

    /// <summary>Genera posizioni 
    /// numeroPosizioniDaGenerare Numero massimo di posizioni da generare
    /// distanzaMinimaTraPosizioni Distanza minima tra al massimo le posizioni
    /// </summary>
    private static Vector3[] GeneraPosizioniCasuali(int numeroPosizioniDaGenerare, float distanzaMinimaTraPosizioni, TipoPosizioneRandom tipoPosizioneRandom, Sfera sfera = null, Box box = null, int tentativiMassimi = 100)
    {
        Vector3[] posizioniCasuali = new Vector3[numeroPosizioniDaGenerare];

        for (int i = 0; i < posizioniCasuali.Length; i++, tentativiMassimi--)
        {
            Vector3 posizioneDaGenerareCasualmente = new Vector3();
            switch (tipoPosizioneRandom)
            {
                case TipoPosizioneRandom.InsideSphere:
                    posizioneDaGenerareCasualmente = RandomInsideSphere(sfera);
                    break;

                case TipoPosizioneRandom.OnSphere:
                    posizioneDaGenerareCasualmente = RandomOnSphere(sfera);
                    break;

                case TipoPosizioneRandom.InsideBox:
                    posizioneDaGenerareCasualmente = RandomInsideBox(box);
                    break;
            }

            bool vicinoAposizione = false;
            if (i > 0)
            {
                foreach (Vector3 posizione in posizioniCasuali)
                {
                    if (!(posizione == Vector3.zero))
                    {
                        //cerco se intersecano
                        bool distanzaMinimaRelativaRispettata = posizioneDaGenerareCasualmente.IsInside(posizione, distanzaMinimaTraPosizioni);

                        if (distanzaMinimaRelativaRispettata)
                        {
                            vicinoAposizione = true;
                            break;
                        }
                    }

                }
            }

            if (vicinoAposizione && tentativiMassimi >= 0)
            {
                i--;
                continue;
            }


            for (int posIndex = 0; posIndex < posizioniCasuali.Length; posIndex++)
            {
                if (posizioniCasuali[posIndex] == Vector3.zero)
                {
                    posizioniCasuali[posIndex] = posizioneDaGenerareCasualmente;
                    break;
                }
            }
        }

        return posizioniCasuali;
    }
    #endregion

    #region RecuperoElementoCasuale



    // Scegli elemento a caso
    public static T RandomElemento<T>(this List<T> lista)
    {
        if (lista == null || lista.Count == 0) return default(T);

        return lista[UnityEngine.Random.Range(0, lista.Count)];
    }

    public static T RandomElemento<T>(this T[] array)
    {
        if (array == null || array.Length == 0) return default(T);

        return array[UnityEngine.Random.Range(0, array.Length)];
    }

    public static T ElementoCasuale<T>(this List<T> lista) => lista.RandomElemento();
    public static T ElementoCasuale<T>(this T[] array) => array.RandomElemento();


    /// <summary> Instanzia un valore random tra diversi. 
    /// PARAMETRI
    /// 1) Immetti array di valori (con oggetti secondo la tua scelta, si puo fare con anche con float, con string etc)
    /// 
    /// 2) Immetti array di percentuali, QUESTI PARAMETRI RIGUARDANTE LE PERCENTUALI:
    /// deve avere lo stesso numero di valori dell'array
    /// Ogni posizione della percentuale deve corrispondere alla posizione
    /// del valore al quale vuoi associargli quella percentuale, 
    /// Es: il primo trigger (con posizione in array pari a 0) avra la prima posizione dell'array di percentuali (posizione 0),
    /// il secondo trigger avra la seconda posizione dell'array di percentuali (percentuale numero 1) 
    /// Se metto scritto 20, significa il 20% di probabilita che questo trigger si attivi.
    /// Se metto a 0%, non si attivera 
    /// Se metto piu percentuali in piu posizioni, vengono aggiunti dopo il primo, se hai settato piu valori con le stesse percentuali, viene prima scelto il primo,
    /// se questo non viene imposto, viene scelto il secondo valore random, e cosi via. 
    /// Ultima scelta non e divisibile per 100, es se hai impostato due valori con 10 percentuali,
    /// 10 + 10 = 20, quindi verra scelto il terzo valore o il secondo (nelle prossime patch            ,  ma mai il valore dove hai impostato la percentuale, dato che 10 non è divisibile da 100 + 10 per due volte.</summary>

    public static T ValoreCasuale<T>(T[] valoriPossibili, float[] percentuali)
    {
        for (int i = 0; i < percentuali.Length; i++)
        {
            float random = UnityEngine.Random.Range(0.0f, 100.0f);
            if (random < percentuali[i]) return valoriPossibili[i];
        }

        if (valoriPossibili.Length == 0)
        {
            return default(T);
        }

        if (valoriPossibili.Length == 1)
        {
            return valoriPossibili[0];
        }

        return default(T);
    }

    #endregion

    #region String


    /// <summary> Mi mette vuoto tutti i separators del array in una stringa, e senza dover fare uno per uno, metodo ottimizzato, potrebbe anche sostituire i caratteri separatori  se composti da piu caratteri con un'altro carattere
    /// Esempio: s.Replace(new char[]{ '&', '/' }, ""); </summary>
    public static string Replace(this string s, char[] separators, string newVal)
    {
        string[] temp;

        temp = s.Split(separators, StringSplitOptions.RemoveEmptyEntries);
        return String.Join(newVal, temp);
    }

    /// <summary>Controlla se una stringa (a destra) contiene un'altra stringa (a sinistra), se metto ", VALORE" ignora se ci sono delle lettere maiuscole o minuscole  </summary>
    public static bool Contains(this string source, string parolaDaTrovare, StringComparison tipoComparazione)
    {
        return source.IndexOf(parolaDaTrovare, tipoComparazione) >= 0;
    }

    /// <summary>Mette in maiuscolo la prima lettera della stringa</summary>
    public static string CapitalizeFirst(this string stringa)
    {
        if (string.IsNullOrEmpty(stringa)) return stringa;
        return char.ToUpper(stringa[0]) + stringa.Substring(1);
    }

    /// <summary>Restituisce il testo del nome dell'oggetto che segue l'ultima occorrenza del separatore</summary>
    public static string GetTextAfterAllLast(this UnityEngine.Object oggetto, string separatore)
    {
        return oggetto.name.Substring(oggetto.name.LastIndexOf(separatore) + separatore.Length);
    }
    #endregion

    #region ControllaApplicazioniInstallate

    public static bool ControllaSeAppInstallata(string bundleId, bool valoreRitornoDefault = true)
    {
		return valoreRitornoDefault;
    }

    #endregion

    #region Oggetti

    public static void SetActiveSeNecessario(this GameObject gameObject, bool active)
    {
        if (gameObject.activeSelf != active)
            gameObject.SetActive(active);
    }

    #endregion

    #region Debug

    public static string StampaCurvaAnimazione(this AnimationCurve curva)
    {
        string curvaDaRitornare = $"AnimationCurve:";
        curvaDaRitornare += $" Pre-Wrap Mode: {curva.preWrapMode.ToString()}";
        curvaDaRitornare += $", Post-Wrap Mode: {curva.postWrapMode.ToString()}";
        for (int i = 0; i < curva.keys.Length; i++)
        {
            curvaDaRitornare += $", {i}";
            curvaDaRitornare += $"={curva.keys[i].StampaKeyframe()}";
        }
        return curvaDaRitornare;
    }

    public static string StampaKeyframe(this Keyframe keyframe)
    {
        return $"in={keyframe.inTangent} out={keyframe.outTangent} value={keyframe.value} mode={keyframe.tangentMode}";
    }

    #endregion

    #region AutoDesign

    public static float Remap(float valore, float minimoOriginale, float massimoOriginale, float minimoNuovo, float massimoNuovo)
    {
        return Mathf.InverseLerp(minimoOriginale, massimoOriginale, valore) * (massimoNuovo - minimoNuovo) + minimoNuovo;
    }

    public static float Remappa(this float valore, float minimoOriginale, float massimoOriginale, float minimoNuovo, float massimoNuovo)
    {
        return Remap(valore, minimoOriginale, massimoOriginale, minimoNuovo, massimoNuovo);
    }

    #region Limita

    /// <summary>Limita il numero tra valoreMinimo e valoreMassimo</summary>
    public static float Limita(this float numero, float valoreMinimo, float valoreMassimo)
    {
        if (numero > valoreMassimo)
            return valoreMassimo;

        else if (numero < valoreMinimo)
            return valoreMinimo;

        return numero;
    }

    /// <summary>Limita il numero tra valoreMinimo e valoreMassimo</summary>
    public static float Clamp(this float numero, float valoreMinimo, float valoreMassimo)
    {
        if (numero > valoreMassimo)
            return valoreMassimo;

        else if (numero < valoreMinimo)
            return valoreMinimo;

        return numero;
    }

    #endregion

    #region SEGNO

    public static float Abs(this float numero)
    {
        return Mathf.Abs(numero);
    }

    public static bool HaSegnoOpposto(this float primoNumero, float secondoNumero)
    {
        var primoNumeroPositivo = primoNumero.Abs();
        var secondoNumeroPositivo = secondoNumero.Abs();
        if (primoNumero != primoNumeroPositivo && secondoNumero == secondoNumeroPositivo) return true;
        if (primoNumero == primoNumeroPositivo && secondoNumero != secondoNumeroPositivo) return true;
        return false;
    }

    public static int Segno(this float numero)
    {
        if (numero > 0f) return 1;
        if (numero < 0f) return -1;
        else return 0;
    }

    #endregion

    public enum TipoIncremento
    {
        Loop,
        Clamp
    }

    /// <summary>Incrementa un numero</summary>
    /// <param name="tettoMassimo">Sara il numero massimo che potrà avere il numero selezionato</param>
    public static int Incrementa(this ref int numero, int tettoMassimo, TipoIncremento tipoIncremento = TipoIncremento.Loop, int tettoMinimo = 0)
    {
        if (numero < tettoMassimo)
            return numero++;

        else
            switch (tipoIncremento)
            {
                case TipoIncremento.Loop:
                    return numero = tettoMinimo;

                case TipoIncremento.Clamp:
                    return numero;
            }

        return tettoMassimo;
    }

    /// <summary>Decrementa un numero</summary>
    /// <param name="tettoMassimo">Sara il numero massimo che potrà avere il numero selezionato</param>
    public static int Decrementa(this ref int numero, int tettoMassimo, TipoIncremento tipoIncremento = TipoIncremento.Loop, int tettoMinimo = 0)
    {
        if (numero > tettoMinimo)
            return numero--;

        else
            switch (tipoIncremento)
            {
                case TipoIncremento.Loop:
                    return numero = tettoMassimo;

                case TipoIncremento.Clamp:
                    return numero;
            }

        return tettoMinimo;
    }

    #region COMPRESO ANCORA CON SINTASSI SEMPLICE
    /// <summary>Prende un valore, lo comparo con due estremi, se è compreso tra questi due estremi torna true, se no false  /// <para>se è messo  ancheUguale su true, se il numero passato su quale si vuole confrontare è uguale ad uno dei due estremi (non necessariamente entrambi) ritornerà true, se messo su false, nel caso di uguaglianza a uno dei due estremi riotrnera falso</para></summary>
    public static bool IsCompreso(this float numero, float valoreMinimo, float valoreMassimo, bool ancheUguale = true)
    {
        if (ancheUguale)
            return numero >= valoreMinimo && numero <= valoreMassimo;
        else
            return numero > valoreMinimo && numero < valoreMassimo;
    }
    #endregion

    #region IsUguale

    public static bool IsUgualeApprossivamente(this float numero, float valoreDaConfrontare, float differenzaMassima = .1f)
    {
        var diff = Mathf.Abs(numero - valoreDaConfrontare);

        return diff < differenzaMassima;
    }

/// <summary>Limita la posizione all'interno della box</summary>
public static Vector3 ClampBox(this Vector3 vettoreDaClampare, Box boxContainer)
{
        return boxContainer.Clampa(vettoreDaClampare);
}

    #endregion
    #endregion


    #region Distruggi

    public static void DestroyChildren(this Transform transform)
    {
        Transform[] children = transform.PrendiChildrenExtension();

        for (int i = 0; i < children.Length; i++)
            Destroy(children[i].gameObject);
    }

    public static void DestroyChildren(this GameObject transform)
    {
        transform.transform.DestroyChildren();
    }

    public static void Destroy(GameObject gameObject)
    {
        if (Application.isPlaying)
            GameObject.Destroy(gameObject);
        else
            GameObject.DestroyImmediate(gameObject);
    }
    #endregion

    #region Prendi children

    public static Transform[] PrendiChildrenExtension(this Transform transform)
    {
        return PrendiChildren(transform);
    }

    public static Transform[] PrendiChildren(Transform transform)
    {
        var lista = PrendiChildrenList(transform);
        if (lista == null) return null;
        return lista.ToArray();

    }

    #region Liste

    public static List<Transform> PrendiChildrenListExtension(this Transform transform)
    {
        return PrendiChildrenList(transform);
    }

    public static List<Transform> PrendiChildrenList(Transform transform)
    {
        if (transform == null) return null;

        var childrenCount = transform.childCount;
        var children = new List<Transform>();

        int index = 0;

        var Ilmiotransform = transform;

        foreach (Transform tr in Ilmiotransform)
            if (index < childrenCount)
            {
                children.Add(Ilmiotransform.GetChild(index++).transform);
            }
            else break;

        return children;
    }
    #endregion
    #endregion

    #region Master Array

    public static T[] GetComponentInArray<T>(GameObject[] arraySorgente)
    {
        List<T> listaTAuxiliare = new List<T>();

        foreach (GameObject gameObject in arraySorgente)
            if (gameObject.GetComponent(typeof(T)) != null)
                listaTAuxiliare.Add(gameObject.GetComponent<T>());

        return listaTAuxiliare.ToArray();
    }

    public static T[] GetComponentInArray<T>(Transform[] arraySorgente)
    {
        List<T> listaTAuxiliare = new List<T>();

        foreach (Transform transform in arraySorgente)
            if (transform.GetComponent(typeof(T)) != null)
                listaTAuxiliare.Add(transform.GetComponent<T>());

        return listaTAuxiliare.ToArray();
    }

    #endregion

    public static void InvokeNextFrame(MonoBehaviour chiamante, Action funzione)
    {
        chiamante.StartCoroutine(InvokeNextFrameCoroutine(funzione));
    }

    public static IEnumerator InvokeNextFrameCoroutine(Action funzione)
    {
        yield return null;
        funzione();
    }

    /// <summary>Ritorna l'asset corrente di rendering puo tornare null, istanziarla anche come 'var ciao = PrendiPipelineAsset() as myClass;' se torna null, il player non ha un asset attualmente impostato</summary>
    public static RenderPipelineAsset PrendiPipelineAsset()
    {
        return GraphicsSettings.currentRenderPipeline;
    }

    public static bool IsAndroid()
    {
        return Application.platform == RuntimePlatform.Android;
    }

    public static bool IsIOS()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer;
    }

    public static bool IsChinese(this SystemLanguage lingua)
    {
        return lingua == SystemLanguage.ChineseSimplified || lingua == SystemLanguage.ChineseTraditional;
    }

    public static bool IsEditor()
    {
        return Application.isEditor;
    }

    public static void SetDebugAttivo(bool val)
    {
        Debug.unityLogger.logEnabled = val;
    }

    #region Json
    public static string ToBase64(this string stringa, bool safeMode = false)
    {
        var bytes = Encoding.UTF8.GetBytes(stringa);
        return Convert.ToBase64String(bytes);
    }

    public static string FromBase64(this string stringa, bool safeMode = false)
    {
        var bytes = Convert.FromBase64String(stringa);
        return Encoding.UTF8.GetString(bytes);
    }

    /// <summary>Ritorna una stringa con il tipo e il contenuto del json convertito (con metadata in chiaro)</summary>
    public static string ConvertiInStringa<T>(string chiave, T valore, bool criptato = true)
    {
        var pacchetto = new PacchettoSalvataggio<T>()
        {
            chiave = chiave,
            valore = valore
        };

        var stringa = JsonUtility.ToJson(pacchetto);
        if (criptato)
            return stringa.ToBase64(false);

        return stringa;
    }

    /// <summary>Data una stringa contenente un pacchetto (<see cref="ConvertiInStringa{T}(string, T, bool)"/>) restituisce l'oggetto originale decriptato</summary>
    public static T ConvertiInOggetto<T>(string stringa)
    {
        PacchettoSalvataggio<T> pacchetto;
        var jsonString = stringa.TrimStart().StartsWith("{") ? stringa : stringa.FromBase64(false);
        pacchetto = JsonUtility.FromJson<PacchettoSalvataggio<T>>(jsonString);
        return pacchetto.valore;
    }

    [Serializable]
    public class PacchettoSalvataggio<T>
    {
        public string chiave;
        public T valore;
    }

    /// <summary>Prende una DateTime e la converte in stringa, di default in formato orario, impostare false se si vuole solo la data</summary>
    public static string ConvertiDateTimeInStringa(DateTime dateTime, bool orario = true)
    {
        JsonDateTime jdt = orario ? dateTime : dateTime.Date;
        return jdt.value.ToString();
    }

    public static DateTime ConvertiStringaInDateTime(string dateTime)
    {
        JsonDateTime jdt = new JsonDateTime();
        
        if (long.TryParse(dateTime, out long valoreFileTime))
            jdt.value = valoreFileTime;
        else
            return DateTime.Parse(dateTime, CultureInfo.InvariantCulture);

        return jdt;
    }

    public static DateTime ToDateTime(this string stringa)
    {
        return ConvertiStringaInDateTime(stringa);
    }

    public static string ToStringa(this DateTime dateTime, bool orario = true)
    {
        return ConvertiDateTimeInStringa(dateTime, orario);
    }

    /// <summary>Millisecondi trascorsi dal 1 gennaio 1970 UTC (Unix)</summary>
    public static long GetTimestampMillisecondi(this DateTime dateTime)
    {
        return new DateTimeOffset(dateTime.ToUniversalTime()).ToUnixTimeMilliseconds();
    }

    private struct JsonDateTime
    {
        public long value;
        public static implicit operator DateTime(JsonDateTime jdt)
        {
            return DateTime.FromFileTimeUtc(jdt.value);
        }

        public static implicit operator JsonDateTime(DateTime dt)
        {
            JsonDateTime jdt = new JsonDateTime();
            jdt.value = dt.ToFileTimeUtc();
            return jdt;
        }
    }
    #endregion

    #region Colore

    private static string PrendiNomeProprietaColore(Material materiale, string nomeProprietaColore)
    {
        if (!string.IsNullOrEmpty(nomeProprietaColore)) return nomeProprietaColore;

        foreach (var nome in nomiComuniColoriMaterials)
            if (materiale.HasProperty(nome)) return nome;

        return nomiComuniColoriMaterials[0];
    }

    public static void SetColore(this Renderer renderer, Color colore, bool istanziaNuovoMaterial = true, string nomeProprietaColore = null)
    {
        if (renderer.sharedMaterials.Length > 1)
        {
            for (int i = 0; i < renderer.sharedMaterials.Length; i++)
            {
                if (istanziaNuovoMaterial)
                    renderer.materials[i].SetColore(colore, nomeProprietaColore);
                else
                    renderer.sharedMaterials[i].SetColore(colore, nomeProprietaColore);
            }
        }
        else
        {
            if (istanziaNuovoMaterial)
                renderer.material.SetColore(colore, nomeProprietaColore);
            else
                renderer.sharedMaterial.SetColore(colore, nomeProprietaColore);
        }
    }

    public static void SetColore(this SpriteRenderer spriteRenderer, Color colore)
    {
        spriteRenderer.color = colore;
    }

    public static void SetColore(this Material materiale, Color colore, string nomeProprietaColore = null)
    {
        materiale.SetColor(PrendiNomeProprietaColore(materiale, nomeProprietaColore), colore);
    }


    public static Color GetColore(this Material materiale, string nomeProprietaColore = null)
    {
        return materiale.GetColor(PrendiNomeProprietaColore(materiale, nomeProprietaColore));
    }

    public static Color[] GetColori(this Renderer renderer, string nomeProprietaColore = null)
    {
        var materials = renderer.materials;
        return materials.Select(material => material.GetColore(nomeProprietaColore)).ToArray();
    }

    public static Color SetAlpha(this Color colore, float alfa)
    {
        colore.a = alfa;
        return colore;
    }

    public static void SetAlpha(this Renderer renderer, float alfa, bool istanziaNuovoMaterial = true, string nomeProprietaColore = null)
    {
        if (renderer.sharedMaterials.Length > 1)
        {
            for (int i = 0; i < renderer.sharedMaterials.Length; i++)
            {
                if (istanziaNuovoMaterial)
                    renderer.materials[i].SetAlpha(alfa, nomeProprietaColore);
                else
                    renderer.sharedMaterials[i].SetAlpha(alfa, nomeProprietaColore);
            }
        }
        else
        {
            if (istanziaNuovoMaterial)
                renderer.material.SetAlpha(alfa, nomeProprietaColore);
            else
                renderer.sharedMaterial.SetAlpha(alfa, nomeProprietaColore);
        }
    }

    public static void SetAlpha(this SpriteRenderer spriteRenderer, float alfa)
    {
        spriteRenderer.color = spriteRenderer.color.SetAlpha(alfa);
    }

    public static void SetAlpha(this Graphic graphic, float alfa)
    {
        graphic.color = graphic.color.SetAlpha(alfa);
    }

    public static void SetAlpha(this CanvasGroup canvasGroup, float alfa)
    {
        canvasGroup.alpha = alfa;
    }

    public static void SetAlpha(this TextMesh textMesh, float alfa)
    {
        textMesh.color = textMesh.color.SetAlpha(alfa);
    }

    public static void SetAlpha(this Material materiale, float alfa, string nomeProprietaColore = null)
    {
        materiale.SetColore(materiale.GetColore(nomeProprietaColore).SetAlpha(alfa), nomeProprietaColore);
    }

    public static float GetAlpha(this Material materiale, string nomeProprietaColore = null)
    {
        return materiale.GetColore(nomeProprietaColore).a;
    }

    public static float[] GetAlpha(this Renderer renderer, string nomeProprietaColore = null)
    {
        var materials = renderer.materials;
        return materials.Select(material => material.GetAlpha(nomeProprietaColore)).ToArray();
    }

    public static bool IsUguale(this Color colore, Color coloreDaComparare, float tolleranza = 0, bool ancheAlfa = false)
    {
        bool max;
        return (max = colore.r <= coloreDaComparare.r + tolleranza && colore.r >= coloreDaComparare.r - tolleranza) &&
               (max =  colore.g <= coloreDaComparare.g + tolleranza && colore.g >= coloreDaComparare.g - tolleranza) &&
               (max =  colore.b <= coloreDaComparare.b + tolleranza && colore.b >= coloreDaComparare.b - tolleranza) &&
               (max =  ancheAlfa ? colore.a <= coloreDaComparare.a + tolleranza && colore.a >= coloreDaComparare.a - tolleranza : max);
    }

    public static Color ToColor(this Color32 color32)
    {
        return new Color(color32.r/255.0f, color32.g/255.0f, color32.b/255.0f,color32.a/255.0f); 
    }

    public static Color32 ToColor32(this Color color)
    {
        return new Color32((byte)(color.r*255.0f), (byte)(color.g*255.0f), (byte)(color.b*255.0f), (byte)(color.a*255.0f));
    }
    #endregion

    #region Messaggi
    public static object SendMessage(string nomeEvento, object destinatario = null)
    {
        if (destinatario != null)
        {
            if (destinatario is MonoBehaviour)
            {
                ((MonoBehaviour)destinatario).SendMessage(nomeEvento);
            }
            return null;
        }

        var tipo = Type.GetType(nomeEvento);
        if (tipo == default) throw new Exception($"Can't find type {nomeEvento}.");
        if (tipo.IsPrimitive) throw new Exception($"Can easly check the default value by typing myVar == default");

        return Activator.CreateInstance(tipo, false);
    }

    public static T SendMessage<T>(string nomeEvento, object destinatario = null)
    {
        return PrendiValore<T>(typeof(T), nomeEvento, destinatario);
    }

    private static T PrendiValore<T>(Type tipo, string nomeCampo, object oggetto)
    {
        var campo = tipo.GetField(nomeCampo);
        if (oggetto == null)
        {
            if (campo != null)
            {
                return ConvertiGeneric<T>(campo.GetValue(null), nomeCampo);
            }

            var propertro1 = tipo.GetProperty(nomeCampo);
            if (propertro1 != null)
            {
                return ConvertiGeneric<T>(propertro1.GetValue(null, null), nomeCampo);
            }

            var methodo1 = tipo.GetMethod(nomeCampo);
            if (methodo1 != null)
            {
                return ConvertiGeneric<T>(methodo1.Invoke(null, null), nomeCampo);
            }

            return default;
        }

        if (campo != null)
            return ConvertiGeneric<T>(campo.GetValue(oggetto), nomeCampo);

        var proprietà = tipo.GetProperty(nomeCampo);
        if (proprietà != null)
            return ConvertiGeneric<T>(proprietà.GetValue(oggetto, null));

        var methodo = tipo.GetMethod(nomeCampo);
        if (methodo != null)
            return ConvertiGeneric<T>(methodo.Invoke(oggetto, null), nomeCampo);

        throw new Exception($"Can't find {nomeCampo} in type {tipo} ({oggetto}).");
    }

    private static T ConvertiGeneric<T>(object valore, string nomeCampo = default) 
    {
        if (typeof(T) == typeof(Int32))
            valore = Convert.ToInt32(valore);
        else if (typeof(T) == typeof(Int64))
            valore = Convert.ToInt64(valore);
        else if (typeof(T) == typeof(Single))
            valore = Convert.ToSingle(valore, CultureInfo.InvariantCulture);
        else if (typeof(T) == typeof(Double))
            valore = Convert.ToDouble(valore, CultureInfo.InvariantCulture);
        else if (typeof(T) == typeof(Decimal))
            valore = Convert.ToDecimal(valore, CultureInfo.InvariantCulture);
        else if (typeof(T) == typeof(Boolean))
            valore = Convert.ToBoolean(valore);

        try
        {
            return (T) valore;
        }
        catch (Exception e)
        {
            throw new Exception($"Can't convert {nomeCampo} field to {typeof(T)}. ({e.Message}).");
        }
    }
    #endregion

    #region Condizioni
    /// <summary>
    /// Per fare un controllo su una condizione in un canale, oppure in un bool
    /// le condizioni esprimono la proprita del bool che deve avere per dare tutto true
    /// E il nome delle condizioni deve essere lo stesso del bool, ma senza parentesi tonde, in poche parole come il bool
    /// es: bool: campoTrueQundoFingerDownEAttivatoIlVincoloUser
    /// condizione: campoTrueQundoFingerDownEAttivatoIlVincoloUser
    /// ============================================
    /// ESEMPIO DI USO: 
    /// ControllaCondizione("Qui inserisci la condizione", (bool)InputCanal.ValoreCanaleDevonoCoespistere);
    /// 
    /// RITORNO
    /// E un booleano
    /// </summary>
    public static bool InvertiBooleana(bool variabile, bool devoInvertirla = true) => devoInvertirla ? !variabile : variabile;

    public enum OperatoreLogico
    {
        AND,
        OR
    }
    public static bool ControllaCondizione(string condizione, object oggetto)
    {
        if (condizione.Contains("||"))
        {
            var parti = condizione.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);

            bool inserito = false;
            foreach (var parte in parti)
            {
                if (ControllaCondizioneSingola(parte, oggetto))
                {
                    inserito = true;
                    break;
                }
            }
            return inserito;
        }

        if (condizione.Contains("&&"))
        {
            var parti = condizione.Split(new string[] { "&&" }, StringSplitOptions.RemoveEmptyEntries);

            bool inserito = true;
            foreach (var parte in parti)
            {
                if (!ControllaCondizioneSingola(parte, oggetto))
                {
                    inserito = false;
                    break;
                }
            }
            return inserito;
        }

        return ControllaCondizioneSingola(condizione, oggetto);
    }

    private static bool ComparazioneLogica(bool valoreUno, bool valoreDue, OperatoreLogico operatoreLogico)
    {
        switch (operatoreLogico)
        {
            case OperatoreLogico.AND:
                return valoreUno && valoreDue;

            case OperatoreLogico.OR:
                return valoreUno || valoreDue;
        }

        return false;
    }

    private static bool ControllaCondizioneSingola(string condizione, object oggetto)
    {
        if (oggetto == null) return false;
        bool isChiaveNegativa = false;

        var data = condizione;
        bool? prelevato = null;
        bool? puoDipendeDaCanale = null;

        if (string.IsNullOrEmpty(condizione))
            return true;

        data = data.Replace(" ", "");
        string[] partizioni;
        bool moltePartizioni;

        if (data.Contains("!="))
        {
            partizioni = data.Split(new string[] { "!=" }, StringSplitOptions.RemoveEmptyEntries);
            isChiaveNegativa = true;

            var comparazioneNegativa = new
            {
                NomeCampo = data.Contains("Complesso") ? partizioni[0].Replace("(","").Replace(")","") : partizioni[0],
                ValoreCampo = partizioni[1]
            };

            data = $"{comparazioneNegativa.NomeCampo}:{comparazioneNegativa.ValoreCampo}";
        }

        if (data.Contains("=="))
        {
            partizioni = data.Split(new string[] {"=="},StringSplitOptions.RemoveEmptyEntries);
            isChiaveNegativa = false;

            var comparazione = new
            {
                NomeCampo = data.Contains("Complesso") ? partizioni[0].Replace("(","").Replace(")","") : partizioni[0],
                ValoreCampo = partizioni[1]
            };

            data = $"{comparazione.NomeCampo}:{comparazione.ValoreCampo}";
        }

        if (data.Contains(":"))
        {
            moltePartizioni = data.Contains("((") && data.Contains("))");

            if (moltePartizioni)
            {
                var partizioneTotale = data.Split(new string[] { "))" }, StringSplitOptions.RemoveEmptyEntries);
                var secondaPartizione = partizioneTotale[1].Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);

                var firstValue = secondaPartizione[0].Split(new string[] { "((" }, StringSplitOptions.RemoveEmptyEntries);

                bool primaParte = ControllaCondizioneSingola($"{firstValue[0]}:{firstValue[1]}", oggetto);
                bool secondaParte = ControllaCondizioneSingola($"{firstValue[2]}:{firstValue[3]}", oggetto);
                if (!prelevato.HasValue || !puoDipendeDaCanale.HasValue)
                {
                    prelevato = primaParte;
                    puoDipendeDaCanale = !primaParte;
                }
                else
                {
                    prelevato = isChiaveNegativa ? (puoDipendeDaCanale.Value ? primaParte : secondaParte) : (puoDipendeDaCanale.Value ? secondaParte : primaParte);
                }

                bool isTrue = bool.Parse(secondaPartizione[1]);


                return prelevato == isTrue;
            }
            else
            {
                partizioni = data.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);

                var InformazioniSulCampo = new
                {
                    NomeCampo = partizioni[0],
                    ValoreCampo = partizioni[1]
                };

                bool? verita = null;

                moltePartizioni = InformazioniSulCampo.ValoreCampo.Contains("(") && InformazioniSulCampo.ValoreCampo.Contains(")");

                if (moltePartizioni)
                {
                    bool isChiaveComplessa = data.Contains("Complesso");


                    if (isChiaveComplessa)
                    {
                        InformazioniSulCampo = new
                        {
                            NomeCampo = partizioni[1],
                            ValoreCampo = partizioni[2].Split(new string[] { "=" }, StringSplitOptions.None)[0]
                        };

                        var valori = InformazioniSulCampo.ValoreCampo.Split(new string[] { "&&" }, StringSplitOptions.RemoveEmptyEntries);
                        bool tuttiValoriSonoDello = true;
                        int contatore = 0;
                        foreach (var valore in valori)
                        {
                            contatore++;
                            bool? valoredellaParte = ControllaCondizioneSingola($"{InformazioniSulCampo.NomeCampo}:{valore}", oggetto);
                            if (valoredellaParte.HasValue && !valoredellaParte.Value)
                            {
                                tuttiValoriSonoDello = false;
                                break;
                            }
                        }

                        var confrontoLogicoComplesso = string.IsNullOrWhiteSpace(partizioni[2].Split(new string[] { "=" }, StringSplitOptions.None)[1]) ? OperatoreLogico.AND : Enum.Parse<OperatoreLogico>(partizioni[2].Split(new string[] { "=" }, StringSplitOptions.None)[1]);

                        bool? verito = null;
                        if (contatore > 1)
                            verito = ComparazioneLogica(prelevato ?? false, tuttiValoriSonoDello, confrontoLogicoComplesso);
                        else
                            verito = tuttiValoriSonoDello;


                        if (isChiaveNegativa)
                            verito = InvertiBooleana(verito.Value, true);

                        return verito.Value;
                    }

                    var valoreNellaPartizione = (bool?)null;


                    if (InformazioniSulCampo.ValoreCampo.Contains("&&"))
                    {
                        var valori = InformazioniSulCampo.ValoreCampo.Replace("(","").Replace(")","").Split(new string[] { "&&" }, StringSplitOptions.RemoveEmptyEntries);
                        bool tuttiValoriSonoDello = true;

                        foreach (var valore in valori)
                        {
                            bool? valoredellaParte = ControllaCondizioneSingola($"{InformazioniSulCampo.NomeCampo}:{valore}", oggetto);
                            if (valoredellaParte.HasValue && !valoredellaParte.Value)
                            {
                                tuttiValoriSonoDello = false;
                                break;
                            }
                        }

                        valoreNellaPartizione = tuttiValoriSonoDello;
                    }
                    else if (InformazioniSulCampo.ValoreCampo.Contains("||"))
                    {
                        var valori = InformazioniSulCampo.ValoreCampo.Replace("(","").Replace(")","").Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
                        bool unValoreE = false;
                        foreach (var valore in valori)
                        {
                            bool? valoredellaParte = ControllaCondizioneSingola($"{InformazioniSulCampo.NomeCampo}:{valore}", oggetto);
                            if (valoredellaParte.HasValue && valoredellaParte.Value)
                            {
                                unValoreE = true;
                                break;
                            }
                        }

                        valoreNellaPartizione = unValoreE;
                    }

                    var confrontoLogico = InformazioniSulCampo.NomeCampo.Split(new string[] { "=" }, StringSplitOptions.None).Length == 1 ? OperatoreLogico.AND : Enum.Parse<OperatoreLogico>(partizioni[1].Split(new string[] { "=" }, StringSplitOptions.None)[1]);

                    bool? vero = null;
                    if (prelevato != null)
                        vero = ComparazioneLogica(prelevato ?? false, valoreNellaPartizione ?? false, confrontoLogico);
                    else
                        vero = valoreNellaPartizione;


                    if (isChiaveNegativa)
                        vero = InvertiBooleana(vero.Value, true);

                    return vero ?? false;
                }

                if (oggetto is Type)
                {
                    verita = PrendiValore<bool>((Type)oggetto, InformazioniSulCampo.NomeCampo, null);
                }

                var campoTipo = oggetto.GetType().GetField(InformazioniSulCampo.NomeCampo);

                if (campoTipo != null)
                {
                    verita = campoTipo.GetValue(oggetto) as bool?;
                }

                // is property
                if (verita == null)
                {
                    var proprietàTipo = oggetto.GetType().GetProperty(InformazioniSulCampo.NomeCampo);

                    if (proprietàTipo != null)
                    {
                        verita = proprietàTipo.GetValue(oggetto, null) as bool?;
                    }
                }

                // is method
                if (verita == null)
                {
                    var methodoTipo = oggetto.GetType().GetMethod(InformazioniSulCampo.NomeCampo);

                    if (methodoTipo != null)
                    {
                        verita = methodoTipo.Invoke(oggetto, null) as bool?;
                    }
                }


                if (!isChiaveNegativa && verita == true || isChiaveNegativa && verita == false) return true;
                return false;
            }
        }
        else
        {
            var casoDiett = data.Split(new string[] { "(" }, StringSplitOptions.RemoveEmptyEntries);
            var casoFin = casoDiett[1].Replace(")", "");

            return ControllaCondizioneSingola(casoFin, oggetto);
        }
    }

    public static bool ConvertiInBooleana(object var)
    {
        if (var == null) return false;

        var tipo = var.GetType();
        bool valoreRitornato;

        if (tipo == typeof(bool))
            valoreRitornato = (bool) var;
        else if (tipo == typeof(string))
            valoreRitornato = Convert.ToBoolean(var);
        else if (tipo == typeof(int))
            valoreRitornato = Convert.ToBoolean((int) var);
        else if (tipo == typeof(float))
            valoreRitornato = Convert.ToBoolean((float) var);
        else if (tipo == typeof(double))
            valoreRitornato = Convert.ToBoolean((double) var);
        else if (tipo == typeof(short))
            valoreRitornato = Convert.ToBoolean((short) var);
        else if (tipo == typeof(sbyte))
            valoreRitornato = Convert.ToBoolean((sbyte) var);
        else if (tipo == typeof(byte))
            valoreRitornato = Convert.ToBoolean((byte) var);
        else if (tipo == typeof(ushort))
            valoreRitornato = Convert.ToBoolean((ushort) var);
        else if (tipo == typeof(uint))
            valoreRitornato = Convert.ToBoolean((uint) var);
        else if (tipo == typeof(long))
            valoreRitornato = Convert.ToBoolean((long) var);
        else if (tipo == typeof(ulong))
            valoreRitornato = Convert.ToBoolean((ulong) var);
        else return default;

        return valoreRitornato;
    }
    #endregion

    #region Scene

    public static bool LayerEsiste(string nomeLayer)
    {
        return LayerMask.NameToLayer(nomeLayer) != -1;
    }

    public static void UnloadScena(string nomeScena)
    {
        SceneManager.UnloadSceneAsync(nomeScena);
    }
    public static void CaricaScena(string nomeScena, bool additiva = false)
    {
        var nextScene = new LoadSceneParameters
        {
            loadSceneMode = additiva ? LoadSceneMode.Additive : LoadSceneMode.Single,
            localPhysicsMode = LocalPhysicsMode.None
        };

        SceneManager.LoadScene(nomeScena, nextScene);
    }

    public static CaricatoreSceneAsync CaricaScenaAsync(string nomeScena, MonoBehaviour chiamante, bool attivaScenaAlCompletamento = false, bool additiva = false, System.Action callbackOnCaricata = null, System.Action<float> callbackOnUpdate = null)
    {
        var nextScene = new LoadSceneParameters
        {
            loadSceneMode = additiva ? LoadSceneMode.Additive : LoadSceneMode.Single,
            localPhysicsMode = LocalPhysicsMode.None
        };

        var scenaAsync = SceneManager.LoadSceneAsync(nomeScena, nextScene);
        scenaAsync.allowSceneActivation = false;

        return new CaricatoreSceneAsync(chiamante, scenaAsync, attivaScenaAlCompletamento, callbackOnCaricata, callbackOnUpdate);
    }

    #endregion
}
