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


    /// <summary>
    /// Resets state left over from a previous use, so one instance can be spawned again after
    /// Distruggi.
    /// </summary>
    public void Spawna(Transform bersaglio, float tempo, Action callbackColpito)
    {
        attivo = true;
        isDistruggendo = false;

        bersagliato = false;

        corpoMeteora.Reset();
        this.transform.position = Posizioni.PosizioneRicciolaAttuale;
        // Starts at zero scale so the OutBack tween below grows it in from nothing to three times
        // size.
        transform.localScale = Vector3.zero;

        particelleScia.Clear();
        scia.Clear();

        particelleScia.Play(true);
        scia.gameObject.SetActive(true);

        // The move is given as an offset from the current position, taken after the position is
        // set to the spawn point.
        Tween tweenMovimentoMissileAtomico = this.transform.DoMove(bersaglio.transform.position - this.transform.position, tempo).SetEase(Ease.InQuad).OnComplete(Distruggi);
        Tween tweenMovimentoPolvereStellare = StarDust.instance.DoCenteredExponentialFollowMove(bersaglio, out tweenMovimento);

        this.transform.DoScale(Vector3.one * 3f, 0.5f).SetEase(Ease.OutBack).Play();

        if (tweenMovimentoMissileAtomico != null)
        {
            // This OnComplete is set after the one passed above; the callback fires after
            // Distruggi starts.
            tweenMovimentoMissileAtomico.OnComplete(() =>
            {
                Distruggi();
                callbackColpito?.Invoke();
            });
        }
        else
        { Debug.LogError("Qualcosa è andato storto, tweenmovimentoatomico nullo"); }
    }

    public Transform PrendiTransform => this.transform;
    public void ColpitoDalMissile(Missile missile) { }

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
        Tween colpito = corpoMeteora.Transiziona(true, 0.2f).OnComplete(() => corpoMeteora.gameObject.SetActive(false));

        // Waits for the explosion to show before the trail is turned off and the follow tween is
        // stopped.
        yield return new WaitForSeconds(0.5f);

        bersagliato = false;

        tweenMovimento?.Kill();

        scia.gameObject.SetActive(false);

        // The instance is handed back to the Spawner only after the sound ends, so reusing it
        // cannot cut the sound off.
        yield return new WaitUntil(() => suonoEsplosione.isPlaying == false);

        // Distruggi la meteora
        Spawner.instance.DistruggiProiettileRicciolaMeteora(this);
        yield break;
    }
}
