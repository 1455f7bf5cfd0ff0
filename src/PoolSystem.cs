/*
 * Object pool: it creates numeroOggetti copies of prefab under container, optionally spread over
 * frames, then hands out an inactive one by placing and activating it. An object counts as free
 * only while it is inactive, so callers return it by deactivating it. With canExpand set, a miss
 * raises the target by 10 and reruns creation asynchronously, while that call still returns null.
 * Callbacks fire once each creation run finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class PoolSystem : MonoBehaviour
{
    [Tooltip("Prefab da istanziare")]
    public GameObject prefab;
    [Tooltip("Fa' scattare l'animazione non appena il gameObject è attivo")]
    public bool disattivaPrefab;
    [Tooltip("Numero di prefab da istanziare")]
    public int numeroOggetti;
    [Tooltip("Disattiva gli oggetti che vengono generati (consiglio, attiva questo flag)")]
    public bool disattivaOggettiPool;
    [Tooltip("Container su cui depositare gli oggetti generati")]
    public Transform container;
    [Tooltip("Inizializza il sistema all'avvio")]
    public bool onStart = true;
    [Tooltip("Il sistema può autoespandersi in numero di oggetti se sono tutti utilizzati?")]
    public bool canExpand;
    
    bool inizializzato;

    [Header("Parametri di controllo")]
    public float delay;
    [Tooltip("Tempo per effettuare uno yield ogni ciclo al fine di distribuire l'operazione su più frame (0 = yield immediato)")]
    public float tempoYieldCiclo;

    [Header("Opzioni di sistema")]
    public UnityEvent callbackInizializzazione;

    [Tooltip("Lista oggetti pool")]
    public GameObject[] oggettiPool;

	// Start is called before the first frame update
	void Start()
    {
        // With onStart off, callers must use Inizializza before asking for objects, or oggettiPool
        // is null.
        if (onStart) StartCoroutine(InizializzaCoroutine());
    }

    public void Inizializza(System.Action callbackInizializzazioneRuntime = null)
    {
        StartCoroutine(InizializzaCoroutine(callbackInizializzazioneRuntime));
    }

    IEnumerator InizializzaCoroutine(System.Action callbackInizializzazioneRuntime = null)
    {
        if(delay > 0) yield return new WaitForSeconds(delay);

        // Each run keeps the objects already made (those in use too) and adds up to numeroOggetti.
        int oggettiGiaCreati = oggettiPool != null ? oggettiPool.Length : 0;
        // Array.Resize also creates the array when it is null. If numeroOggetti is below the
        // current count, trailing references are dropped from the array (the objects stay in the
        // scene) and nothing is created.
        System.Array.Resize(ref oggettiPool, numeroOggetti);
        for (int i = oggettiGiaCreati, oggettiDaCreare = numeroOggetti; i < oggettiDaCreare; i++)
        {
            // Placed at the pool's pose; SetParent with true keeps that world pose under
            // container, and the scale is then forced to one.
            GameObject obj = Instantiate(prefab, transform.position, transform.rotation);
            obj.transform.SetParent(container, true);
            obj.transform.localScale = Vector3.one;
            // If objects start active, GetItemDisponibile will not hand them out until something
            // deactivates them.
            obj.SetActive(!disattivaOggettiPool);

            oggettiPool[i] = obj;

            // Each wait spaces out one creation; 0 creates all of them in one frame.
            if(tempoYieldCiclo > 0) yield return new WaitForSeconds(tempoYieldCiclo);
        }

        // Deactivates the pool's own GameObject once creation ends.
        if(disattivaPrefab) gameObject.SetActive(false);

        inizializzato = true;

        callbackInizializzazione.Invoke();
		if (callbackInizializzazioneRuntime != null) callbackInizializzazioneRuntime.Invoke();
    }

    public GameObject GetItemDisponibile()
    {
        // Returns the first object whose own active flag is off; one under an inactive parent but
        // itself active counts as in use.
        for (int i = 0; i < oggettiPool.Length; i++)
        {
            if (oggettiPool[i] != null && oggettiPool[i].activeSelf == false)
            {
                return oggettiPool[i];
            }
        }

        // Utilizzo DRY+KISS
        if (canExpand == true)
        {
            // This call still returns null; the rerun adds 10 objects to the ones already made.
            numeroOggetti += 10;

            // Every miss starts another run: three misses in one frame raise numeroOggetti by 30
            // and start three coroutines.
            StartCoroutine(InizializzaCoroutine());
        }
        return null;
    }

    // Istanzia senza rotazione specificata, quindi prefab identico
    public GameObject Istanzia(Vector3 posizione)
    {
        // Rotation is reset to the prefab's world rotation, so a reused object does not keep its
        // last one.
        GameObject oggettoDaInstanziare = GetItemDisponibile();

        if (oggettoDaInstanziare == null) return null;

        oggettoDaInstanziare.transform.position = posizione;
        oggettoDaInstanziare.transform.rotation = prefab.transform.rotation;
        if (!oggettoDaInstanziare.activeSelf) oggettoDaInstanziare.SetActive(true);

        return oggettoDaInstanziare;
    }

    public GameObject Istanzia(Vector3 posizione, Vector3 rotazioneLocale)
    {
        GameObject oggettoDaInstanziare = GetItemDisponibile();

        if (oggettoDaInstanziare == null) return null;

        oggettoDaInstanziare.transform.position = posizione;
        oggettoDaInstanziare.transform.localEulerAngles = rotazioneLocale;
        if (!oggettoDaInstanziare.activeSelf) oggettoDaInstanziare.SetActive(true);

        return oggettoDaInstanziare;
    }

    public GameObject Instantiate(Vector3 posizione)
    {
        return Istanzia(posizione);
    }

    public GameObject Instantiate(Vector3 posizione, Vector3 rotazioneLocale)
    {
        // Converted to a quaternion and applied as local rotation through the overload below.
        return Instantiate(posizione, Quaternion.Euler(rotazioneLocale));
    }

    /// <summary>
    /// rotazioneEuler is used only when the flag is true; otherwise rotazione sets the local
    /// rotation.
    /// </summary>
    public GameObject Instantiate(Vector3 posizione, Quaternion rotazione, bool usaRotazioneInEulerAngles = false, Vector3 rotazioneEuler = new Vector3())
    {
        GameObject oggettoDaInstanziare = GetItemDisponibile();

        if (oggettoDaInstanziare == null) return null;

        ImpostaOggetto();

        return oggettoDaInstanziare;

        void ImpostaOggetto()
        {
            oggettoDaInstanziare.transform.position = posizione;

            if (usaRotazioneInEulerAngles)
            {
                oggettoDaInstanziare.transform.localEulerAngles = rotazioneEuler;
            }
            else
            {
                oggettoDaInstanziare.transform.localRotation = rotazione;
            }

            if (!oggettoDaInstanziare.activeSelf) oggettoDaInstanziare.SetActive(true);
        }
    }

    /// <summary>
    /// Returns every pooled object at once by deactivating it.
    /// </summary>
    public void DisattivaTutti()
    {
        foreach (GameObject item in oggettiPool)
        {
            if (item != null) item.SetActive(false);
        }
    }

    /// <summary>
    /// Unity calls this on add or reset; the container defaults to the pool's own transform.
    /// </summary>
    void Reset()
    {
        container = transform;
    }
}
