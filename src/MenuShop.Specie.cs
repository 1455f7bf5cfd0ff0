/*
 * Runs the shop's species purchases. Each public IlDenaro method is bound to one species. It
 * checks that some species is still locked and that the combined Reponti and Denaroso balances
 * cover the price, then starts the ACQUISTARE coroutine. ACQUISTARE waits on AggiungiSpecie, which
 * waits on clessidra.nuovaSpecie. Only after that does it mark the species as owned in
 * GestioneSoldi.INSTANCE.LiMieLeggi and deduct the price. When no locked species remain, the menu
 * returns to scene index 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.SceneManagement;

public partial class MenuShop : MenuInterfaccia
{
    /// <summary>
    /// Must be assigned before any purchase, because AggiungiSpecie calls nuovaSpecie on it.
    /// </summary>
    public Clessidra clessidra;

    /// <summary>
    /// True while at least one species is still to buy (its flag in LiMieLeggi is off).
    /// </summary>
    private bool almenoUnoSpento { get { return System.Array.IndexOf(GestioneSoldi.INSTANCE.LiMieLeggi, false) >= 0; } }

    /// <summary>
    /// Chooses the concrete class for the species and waits for clessidra to finish adding it.
    /// </summary>
    IEnumerator AggiungiSpecie(EVAS tipo)
    {
        switch (tipo)
        {
            case EVAS.Singorum:
              // The int overload of Random.Range excludes the maximum, so each new instance gets a
              // value from 1 to 99.
              yield return StartCoroutine((clessidra.nuovaSpecie(tipo, new Uber(Random.Range(1, 100)))));
              break;
            case EVAS.Raxador:
              yield return StartCoroutine((clessidra.nuovaSpecie(tipo, new SingoloRaxador(Random.Range(1, 100)))));
              break;
            case EVAS.Tarmaker:
              yield return StartCoroutine((clessidra.nuovaSpecie(tipo, new Tarmaker(Random.Range(1, 100)))));
              break;
            case EVAS.Motendon:
              yield return StartCoroutine((clessidra.nuovaSpecie(tipo, new Motendon(Random.Range(1, 100)))));
              break;
            // For any other EVAS value nothing is created and the coroutine ends at once.
            default:
                break;
        }
    }

    /// <summary>
    /// Loads by scene name, so that scene must be in the build's scene list.
    /// </summary>
    public void GettaPerTanto() {
        SceneManager.LoadScene("DisusciaScreen");
    }

    /// <summary>
    /// LiMieLeggi is indexed by the enum's integer value, so it needs one slot per EVAS member used
    /// here.
    /// </summary>
    IEnumerator ACQUISTARE(EVAS tipo, float somma)
    {
        if (!GestioneSoldi.INSTANCE.LiMieLeggi[(int)tipo])
        {
            switch (tipo)
            {
                case EVAS.Singorum:
                        // The loop body runs exactly once; it only waits for the species to be
                        // added.
                        do { yield return StartCoroutine(AggiungiSpecie(tipo)); } while (false);
                        print("Hai sbloccato un nuovo " + tipo + "!");
                        break;
                case EVAS.Raxador:
                        do { yield return StartCoroutine(AggiungiSpecie(tipo)); } while (false);
                        print("Hai sbloccato un nuovo " + tipo + "!");
                        break;
                case EVAS.Tarmaker:
                        do { yield return StartCoroutine(AggiungiSpecie(tipo)); } while (false);
                        print("Hai sbloccato un nuovo " + tipo + "!");
                        break;
                case EVAS.Motendon:
                    do { yield return StartCoroutine(AggiungiSpecie(tipo)); } while (false);
                    print("Hai sbloccato un nuovo " + tipo + "!");
                    break;

                default: break;
            }
            // The flag is set and the money removed only after the species exists. If the
            // coroutine is stopped first, for example because its object is destroyed, the species
            // stays locked and nothing is charged.
            GestioneSoldi.INSTANCE.LiMieLeggi[(int)tipo] = true;
            GestioneSoldi.INSTANCE.Rimuovi(somma);
        }
        else print("Hai gia acquistato questa specie");       
    }

    /// <summary>
    /// Bound to Singorum. The balances are summed, so Reponti 30 plus Denaroso 25 gives 55 and
    /// covers a price of 50.
    /// </summary>
    public void IlDenaro(float somma)
    {
        if (almenoUnoSpento)
        {
            if (GestioneSoldi.INSTANCE.Reponti + GestioneSoldi.INSTANCE.Denaroso >= somma)
            {
                StartCoroutine(ACQUISTARE(EVAS.Singorum, somma));
            }
            else
            {
                print("Ti servono piu SOLDI!!!");
            }
        } else {
             print("Hai gia comprato tutte le specie disponibili");
        }

        // This re-check runs right after StartCoroutine returns. It only sees this purchase if the
        // nested coroutines finished without yielding, since the flag is set at their end.
        if (!almenoUnoSpento)
        {
            SceneManager.LoadScene( 0);
        }
    }
    /// <summary>
    /// Same flow as IlDenaro, for Raxador.
    /// </summary>
    public void IlDenaro2(float somma)
    {
    
        if (almenoUnoSpento)
        {
            if (GestioneSoldi.INSTANCE.Reponti + GestioneSoldi.INSTANCE.Denaroso >= somma)
            {
                print("sade diooo cane");
                StartCoroutine(ACQUISTARE(EVAS.Raxador, somma));
            }
            else
            {
                print("Ti servono piu SOLDI!!!");
            }
        }
        else {
            print("Hai gia comprato tutte le specie disponibili");
        }

        if (!almenoUnoSpento)
        {
            SceneManager.LoadScene( 0);
        }
    }
    /// <summary>
    /// Same flow as IlDenaro, for Tarmaker.
    /// </summary>
    public void IlDenaro3(float somma)
    {
        
        if (almenoUnoSpento)
        {
            if (GestioneSoldi.INSTANCE.Reponti + GestioneSoldi.INSTANCE.Denaroso >= somma)
            {
                StartCoroutine(ACQUISTARE(EVAS.Tarmaker, somma));
            }
            else
            {
                print("Ti servono piu SOLDI!!!");
            }
        }
        else {
            print("Hai gia comprato tutte le specie disponibili");
        }

        if (!almenoUnoSpento)
        {
            SceneManager.LoadScene( 0);
        }
    }

    /// <summary>
    /// Same flow as IlDenaro, for Motendon.
    /// </summary>
    public void IlDenaro4(float somma)
    {
        
        if (almenoUnoSpento)
        {
            if (GestioneSoldi.INSTANCE.Reponti + GestioneSoldi.INSTANCE.Denaroso >= somma)
            {
                StartCoroutine(ACQUISTARE(EVAS.Motendon, somma));
            }
            else
            {
                print("Ti servono piu SOLDI!!!");
            }
        }
        else {
            print("Hai gia comprato tutte le specie disponibili");
        }

        if (!almenoUnoSpento)
        {
            SceneManager.LoadScene( 0);
        }
    }

}
