using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProiettileBoss : MonoBehaviour, IBersaglioPerMissile
{
    [ReadOnly]
    public bool attivo=false;

    public AnimationCurve curvaAnimazioneTragitto;

    public ParticleSystem particelleEsplosione;
    public ParticleSystem particelleScia;
    public TrailRenderer scia;
    public Transizione corpoMeteora;
    public AudioSource suonoEsplosione;

    private Tween tweenMovimento;

    [HideInInspector]
    public bool isDistruggendo=false;

    public bool Bersagliato { get => bersagliato; set => bersagliato = value; }
    [ReadOnly]
    public bool bersagliato;
    [ReadOnly]
    public Missile missileCheMiBersaglia;
    public Missile MissileCheMiBersaglia { get => missileCheMiBersaglia; set => missileCheMiBersaglia = value; }

    private Boss boss;
    private Direzione direzione;

    /// <summary>
    /// Il boss e il lato della mano che spara questo proiettile.
    /// </summary>
    public void InizializzaBossEDirezione(Boss boss, Direzione direzione)
    {
        this.boss = boss;
        this.direzione = direzione;
    }


    /// <summary>
    /// Resets state left over from a previous use, so one instance can be spawned again after
    /// Distruggi.
    /// </summary>
    public void Spawna(Transform bersaglio, float tempo, Action callbackColpito)
    {
        attivo = true;
        isDistruggendo = false;

        bersagliato = false;

        corpoMeteora.gameObject.SetActive(true);
        this.transform.position = (direzione == Direzione.Right ? boss.manoDestra : boss.manoSinistra).posizioneSpawnProiettile.position;
        // Starts at zero scale so the OutBack tween below grows it in from nothing to three times
        // size.
        transform.localScale = Vector3.zero;

        particelleScia.Clear();
        scia.Clear();

        particelleScia.Play(true);
        scia.gameObject.SetActive(true);

        // The meteor flies from the spawn point to the target, speeding up on the way.
        Tween tweenMovimentoMeteora = LorrariaTween.Muovi(gameObject, bersaglio.transform.position, tempo).SetCurvaAnimazione(TipoCurvaAnimazione.Esponenziale);
        tweenMovimento = tweenMovimentoMeteora;

        LorrariaTween.Scala(gameObject, Vector3.one * 3f, 0.5f).SetCurvaAnimazione(TipoCurvaAnimazione.BackOut);

        if (tweenMovimentoMeteora != null)
        {
            // On arrival the meteor explodes and the callback tells of the hit.
            tweenMovimentoMeteora.SetOnComplete(() =>
            {
                Distruggi();
                callbackColpito?.Invoke();
            });
        }
        else
        { Debug.LogError("Qualcosa è andato storto, tweenmovimentoatomico nullo"); }
    }

    public Transform PrendiTransform => this.transform;
    public void ColpitoDalMissile(Missile missile) { Distruggi(); }

    /// <summary>
    /// The isDistruggendo guard keeps a second hit or tween completion from starting the sequence
    /// twice.
    /// </summary>
    public void Distruggi()
    {
        if (!isDistruggendo)
        {
            StartCoroutine(DistruggiCoroutine());
        }
    }

    IEnumerator DistruggiCoroutine()
    {
        Debug.LogWarning("Colpito " + gameObject);
        isDistruggendo = true;
        attivo = false;

        particelleEsplosione.Clear();
        particelleEsplosione.Play();

        particelleScia.Clear();
        scia.Clear();

        suonoEsplosione.Stop();
        suonoEsplosione.Play();

        // The body fades in 0.2 s and is hidden, while the explosion keeps playing.
        corpoMeteora.Scompari(true);

        // Waits for the explosion to show before the trail is turned off and the move tween is
        // stopped.
        yield return new WaitForSeconds(0.5f);

        bersagliato = false;

        tweenMovimento?.Cancella(false);

        scia.gameObject.SetActive(false);

        // The instance is handed back to the pool only after the sound ends, so reusing it
        // cannot cut the sound off.
        yield return new WaitUntil(() => suonoEsplosione.isPlaying == false);

        // Distruggi la meteora: disattivata torna libera nel pool
        gameObject.SetActive(false);
        yield break;
    }
}
