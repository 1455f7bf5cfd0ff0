/*
 * Draws integers from the inclusive range [minimo, massimo] without repeats, keeping one flag per
 * value and a count of values drawn. Once every value has been drawn, the next draw starts a new
 * round.
 */
using System;
using UnityEngine.Events;

public class RandomizerNonRipete
{
    private int minimo, massimo, lunghezzaArray;
    private bool[] listaNumeriEstratti;
    private int ultimoNumeroEstratto, numeroEstrazioniEffettuate;

    public int GetUltimoNumeroEstratto()
    {
        return ultimoNumeroEstratto;
    }

    /// <summary>
    /// The range is inclusive: for example, 3..7 gives 5 slots. Estrai needs this method to have
    /// been called first, because the flag array is created only here.
    /// </summary>
    public void AggiornaLimiti(int minimo, int massimo)
    {
        this.minimo = minimo;
        this.massimo = massimo;
        this.lunghezzaArray = massimo - minimo + 1;
        this.listaNumeriEstratti = new bool[lunghezzaArray];
        this.ResettaNumeriEstratti();
    }

    public void ResettaNumeriEstratti()
    {
        // minimo - 1 is a value just below the range, standing for "nothing drawn yet".
        this.ultimoNumeroEstratto = this.minimo - 1;

        for (int i = 0; i < this.lunghezzaArray; i++)
            this.listaNumeriEstratti[i] = false;

        this.numeroEstrazioniEffettuate = 0;
    }

    private void ControllaSeTuttiEstratti()
    {
        if (this.numeroEstrazioniEffettuate >= this.lunghezzaArray)
            this.ResettaNumeriEstratti();
    }

    /// <summary>
    /// This takes an offset from minimo, not a value. For example, with minimo 10, the value 12 is
    /// index 2.
    /// </summary>
    public void SetNumeroComeGiaEstratto(int indiceDaSegnare)
    {
        if (indiceDaSegnare >= this.lunghezzaArray || indiceDaSegnare < 0)
            return;

        if (!this.listaNumeriEstratti[indiceDaSegnare])
        {
            this.listaNumeriEstratti[indiceDaSegnare] = true;
            this.numeroEstrazioniEffettuate++;
        }
    }

    /// <summary>
    /// The reset happens at the start of the next draw, so after the last value
    /// GetUltimoNumeroEstratto still returns it. Flagged indices are rejected and redrawn until a
    /// free one comes up.
    /// </summary>
    public int Estrai()
    {
        this.ControllaSeTuttiEstratti();
        int indiceEstratto = UnityEngine.Random.Range(0, this.lunghezzaArray);

        while (this.listaNumeriEstratti[indiceEstratto])
            indiceEstratto = UnityEngine.Random.Range(0, this.lunghezzaArray);

        this.listaNumeriEstratti[indiceEstratto] = true;
        this.numeroEstrazioniEffettuate++;

        return this.ultimoNumeroEstratto = this.minimo + indiceEstratto;
    }
}
