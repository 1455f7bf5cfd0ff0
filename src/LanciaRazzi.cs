/*
 * Drives a missile launcher that fires pooled missiles along a Bezier curve, with fire limited by
 * a heat gauge, a plug and a jam sequence. Inizializza must run before Lancia or the curve refresh
 * in Update do anything. It picks the end handle for the setting, builds the curve and stores the
 * shared missile array. Lancia starts LanciaCoroutine, which adds heat and may call Surriscalda,
 * then hands the curve to a free missile, while Update cools the heat each frame. Tappa and Stappa
 * animate the plug, with isTappando making an unplug wait for the plug animation, and Ingorga
 * plays a jam sequence before invoking its callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class LanciaRazzi : MonoBehaviour
{
    public float tempoCaricamento = 0.2f;
    public float aumentoRiscaldamentoPerColpo = 0.2f;
    public float sogliaRiscaldamento = 1f;
    public float velocitaRaffreddamento = 0.05f;
    public float velocitaRaffreddamentoSurriscaldato = 0.2f;
    public Color coloreNormale = Color.white;
    public Color coloreSurriscaldato = Color.red;
    [ReadOnly]
    public float riscaldamento = 0f;
    [ReadOnly]
    public bool isSurriscaldato = false;
    [ReadOnly]
    public bool isLanciando = false;
    [ReadOnly]
    public bool isTappato = false;
    [ReadOnly]
    public bool isIngorgato = false;
    [EnableInPlayMode]
    [ButtonInspector] [SerializeField]
    private bool inspector_bottone_20;
    [EnableInPlayMode]
    [ButtonInspector] [SerializeField]
    private bool inspector_bottone_21;

    #region Riferimenti
    [Header("Tappo")]
    public Transizione tappo;
    public ParticleSystem particelleTappo;
    public ParticleSystem particelleTappoScomparso;
    [Header("Cannone")]
    public Transform cannone;
    public MeshRenderer meshCannone;
    public SquashStretch squashStretchCannone;
    [Header("Suoni")]
    public AudioClip suonoEsplosione;
    public AudioClip suonoStappo;
    public AudioClip suonoScarico;
    public AudioClip suonoCaricaIngorgo;
    public AudioSource suonoAllarme;
    [Header("Particelle")]
    public ParticleSystem particellaEsplosione;
    public ParticleSystem particelleFumoRicarica;
    [Header("Traiettoria")]
    public Transform puntoInizialeTraiettoria;
    public Transform manigliaInizialeTraiettoria;
    public Transform manigliaFinaleTraiettoria;
    public Transform manigliaFinaleTraiettoriaSottacqua;
    [ReadOnly]
    public Transform puntoFinaleTraiettoria;
    [Header("Pool")]
    [ReadOnly]
    public PoolSystem poolRazzi;
    private CurvaBezier curvaTraiettoria;
    [HideInInspector]
    public Coroutine coroutineTappo;
    private Missile[] listaMissili;
    [EnableInPlayMode]
    [ButtonInspector] [SerializeField]
    private bool inspector_bottone_9;
    private Material materialeCannone;
    private bool isTappando;
    #endregion

    #region Funzioni varie
    void Start()
    {
        // Reading the renderer's material gives this cannon its own instance, so the colour
        // changes below affect only this cannon.
        materialeCannone = meshCannone.material;
    }

    public void Inizializza(PoolSystem pool, Ambientazione ambientazione, Missile[] listaMissili)
    {
        poolRazzi = pool;
        puntoFinaleTraiettoria = ambientazione == Ambientazione.Sottacqua ? manigliaFinaleTraiettoriaSottacqua : manigliaFinaleTraiettoria;
        curvaTraiettoria = new CurvaBezier();
        // The end handle is passed as both the third and fourth point, so the curve ends exactly
        // on that handle.
        curvaTraiettoria.AssegnaTransform(puntoInizialeTraiettoria, manigliaInizialeTraiettoria, puntoFinaleTraiettoria, puntoFinaleTraiettoria);
        this.listaMissili = listaMissili;
    }

    void Update()
    {
        curvaTraiettoria?.Aggiorna();

        // Raffreddamento: più veloce da surriscaldato; tornato a zero il cannone riprende il colore normale.
        riscaldamento = Mathf.Max(0f, riscaldamento - (isSurriscaldato ? velocitaRaffreddamentoSurriscaldato : velocitaRaffreddamento) * Time.deltaTime);
        if (isSurriscaldato && riscaldamento <= 0f)
        {
            isSurriscaldato = false;
            materialeCannone.color = coloreNormale;
        }

        squashStretchCannone.GoTowards(isSurriscaldato ? 1.1f : 1f, 0.1f);
    }
    #endregion

    #region Funzioni di spara
    public bool Lancia(IBersaglioPerMissile bersaglio)
    {
        // Each of these three flags blocks a shot.
        if (isSurriscaldato || isLanciando || isTappato) return false;

        // The first missile whose attivo is false is used; if every missile is active, no shot
        // fires and no heat is added.
        for (int i = 0; i < listaMissili.Length; i++)
        {
            if (!listaMissili[i].attivo)
            {
                // The coroutine runs synchronously up to its first yield, so isLanciando and the
                // heat are already updated before the missile launches.
                StartCoroutine(LanciaCoroutine(bersaglio));
                listaMissili[i].Lancia(curvaTraiettoria, bersaglio);
                return true;
            }
        }

        return false;
    }

    IEnumerator LanciaCoroutine(IBersaglioPerMissile bersaglio)
    {
        isLanciando = true;

        // Heat is capped at the threshold. For example, with heat 0.9, a step of 0.2 and a
        // threshold of 1, min(1, 1.1) gives 1, which triggers overheating.
        riscaldamento = Math.Min(sogliaRiscaldamento, (riscaldamento + aumentoRiscaldamentoPerColpo));

        if (riscaldamento >= sogliaRiscaldamento && !isSurriscaldato)
            Surriscalda(1f);

        // Lancia stays blocked by isLanciando for this reload time.
        yield return new WaitForSeconds(tempoCaricamento);

        isLanciando = false;
    }

    /// <summary>
    /// Surriscaldamento: il calore è portato a intensita volte la soglia e il cannone si fa rosso; Update lo raffredda.
    /// </summary>
    void Surriscalda(float intensita)
    {
        isSurriscaldato = true;
        // LanciaCoroutine passes 1, so heat starts at the threshold. At the default overheated
        // cooling rate of 0.2 per second, heat 1 takes five seconds to drain.
        riscaldamento = sogliaRiscaldamento * intensita;
        materialeCannone.color = coloreSurriscaldato;
    }

    public Missile PrendiRazzoDaPool(GameObject oggetto)
    {
        // If the object has no Missile component, this returns null.
        return oggetto.GetComponent<Missile>();
    }
    #endregion

    #region Tappo
    public void Tappa(float tempo)
    {
        // The flag is set before the animation starts, so Lancia refuses from this moment.
        isTappato = true;
        coroutineTappo = StartCoroutine(TappaCoroutine(tempo));
    }

    IEnumerator TappaCoroutine(float tempo)
    {
        // This stays true until the plug object is hidden, and StappaCoroutine waits on it.
        isTappando = true;

        suonoAllarme.Play();

        particelleTappo.Play();

        bool transizioneFinita = false;
        tappo.Appari(() => transizioneFinita = true);
        // Continues only once Appari reports through its callback that the transition has ended.
        yield return new WaitUntil(() => transizioneFinita);

        particelleTappo.Stop();
        particelleTappoScomparso.Play();
        AudioManager.Instance.Play(suonoStappo);

        yield return new WaitForSeconds(0.3f);

        // The plug object is hidden here, but isTappato stays true until Stappa finishes.
        tappo.gameObject.SetActive(false);
        suonoAllarme.Stop();

        isTappando = false;
    }

    public void Stappa()
    {
        StartCoroutine(StappaCoroutine());
    }

    IEnumerator StappaCoroutine()
    {
        // Polls each frame, so an unplug requested during the plug animation waits for it to
        // finish.
        while (isTappando)
            yield return null;

        // The object is reactivated so that Scompari can play on it.
        tappo.gameObject.SetActive(true);
        bool transizioneFinita = false;
        tappo.Scompari(() => transizioneFinita = true);
        yield return new WaitUntil(() => transizioneFinita);
        // Only after the disappear transition ends can Lancia fire again.
        isTappato = false;
        isTappando = false;
    }
    #endregion

    #region Surriscaldamento
    public void Ingorga(Action callback)
    {
        StartCoroutine(IngorgaCoroutine(callback));
    }

    IEnumerator IngorgaCoroutine(Action callback)
    {
        isLanciando = false;
        isIngorgato = true;

        materialeCannone.color = coloreSurriscaldato;

        yield return new WaitForSeconds(0.1f);

        // If the cannon was overheated, the next Update sees zero heat and clears isSurriscaldato.
        riscaldamento = 0;

        AudioManager.Instance.Play(suonoScarico);
        particelleFumoRicarica.Play();
        // The position is saved so that the return tween goes back to where the cannon started.
        Vector3 backup = cannone.localPosition;
        // The cannon rises 10 units in 0.3 seconds, with DOTween snapping to whole values. The
        // waits in this sequence add up to 0.1 + 0.7 + 1.2 = 2 seconds before the callback.
        cannone.DOLocalMove(backup + (Vector3.up * 10f), 0.3f, true);

        yield return new WaitForSeconds(0.7f);

        particelleFumoRicarica.Stop();
        materialeCannone.color = coloreNormale;
        cannone.DOLocalMove(backup, 1.1f, true);

        yield return new WaitForSeconds(1.2f);

        isIngorgato = false;
        callback?.Invoke();
    }
    #endregion

    #region Gizmos
    private void OnDrawGizmos()
    {
        // The drawing runs only outside play mode, because it replaces curvaTraiettoria with a new
        // curve.
        if (Application.isPlaying) return;

        Transform puntoInizialeTraiettoria = this.puntoInizialeTraiettoria, manigliaInizialeTraiettoria, manigliaFinaleTraiettoria;
        // The setting is read from the parent's Ambientazione3D, and the end handle is chosen the
        // same way as in Inizializza.
        if (transform.parent.gameObject.GetComponent<Ambientazione3D>().ambientazione == Ambientazione.Sottacqua)
        {
            manigliaInizialeTraiettoria = this.manigliaInizialeTraiettoria;
            manigliaFinaleTraiettoria = this.manigliaFinaleTraiettoriaSottacqua;
        }
        else
        {
            manigliaInizialeTraiettoria = this.manigliaInizialeTraiettoria;
            manigliaFinaleTraiettoria = this.manigliaFinaleTraiettoria;
        }

        curvaTraiettoria = new CurvaBezier();
        curvaTraiettoria.AssegnaTransform(puntoInizialeTraiettoria, manigliaInizialeTraiettoria, manigliaFinaleTraiettoria, manigliaFinaleTraiettoria);
        curvaTraiettoria.Aggiorna();

        // The curve is drawn in yellow, with a blue sphere on the start handle and an orange
        // sphere on the end handle.
        curvaTraiettoria.Disegna(30, Color.yellow);
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(manigliaInizialeTraiettoria.position, 0.1f);
        Gizmos.color = new Color(1f, 0.5f, 0.1f, 1f);
        Gizmos.DrawWireSphere(manigliaFinaleTraiettoria.position, 0.1f);
    }
    #endregion
}
