/*
 * Holds the settings and per-frame state of one animation. The Set... methods fill fields and
 * return the same instance, so calls can be chained; Play or PlayTween then resets the run state
 * and hands the tween to LorrariaTween.Instance through AggiungiTween. Each call to Update adds
 * the frame's time, turns it into a progress value and samples curvaBezierMovimento with it,
 * writing the result to a transform, materials, ElementoGrafico colours or an AudioSource volume,
 * or passing it to an onUpdate callback. Cancelling and completing only set the flags
 * prontoPerEssereEliminato and completato, which isPlaying reads; Reset restores defaults so an
 * instance can be reused.
 */
using UnityEngine;
using System;

public class Tween
{
    public int id;
    /// <summary>
    /// Picks the branch Update runs. Together with transform or gameObject it is also the key
    /// RimuoviTweenUguali and IsTweening use to find tweens of the same kind.
    /// </summary>
    public TipoTween tipoTween;
    /// <summary>
    /// Most kinds that act on an object (Muovi, Scala, Ruota, Alfa, Punch, Colore, Salto) cancel
    /// themselves on the first frame this is null, which also covers a destroyed Unity object,
    /// since that compares equal to null.
    /// </summary>
    public GameObject gameObject;
    /// <summary>
    /// Written by the movement, scale, rotation and punch branches. When it is not null,
    /// RimuoviTweenUguali matches other tweens by it rather than by gameObject.
    /// </summary>
    public Transform transform;

    /// <summary>
    /// tempo is the duration counted after the delay. A value of 0 or less makes the time progress
    /// 1 on the first frame past the delay, so the tween completes on that frame.
    /// </summary>
    public float tempo, tempoCreazione;
    /// <summary>
    /// The source of every sampled value. GetPosizione takes the progress, and the float kinds
    /// (ValoreFloat, Alfa, Punch, Audio) use only the x component of the result.
    /// </summary>
    public CurvaBezier curvaBezierMovimento;
    /// <summary>
    /// Read only by Punch, which moves along the first of these set, in the order X, Y, Z.
    /// </summary>
    public bool muoviX, muoviY, muoviZ;

    /// <summary>
    /// For each value kind, the ...Tweening field holds the value of the current frame and is what
    /// the typed onUpdate callbacks receive. Of the ...DaRaggiungere fields, only the colour one is
    /// read here, as the end point of the Lerp in Colore.
    /// </summary>
    public Vector3 valoreVector3Iniziale, valoreVector3Tweening, valoreVector3DaRaggiungere;
    public Vector2 valoreVector2Iniziale, valoreVector2Tweening, valoreVector2DaRaggiungere;
    /// <summary>
    /// valoreFloatIniziale is the base Punch adds its sample to; SetFrom(float) sets it. With
    /// ValoreFloat and isAdditivo, valoreFloatTweening keeps growing from whatever value it already
    /// holds.
    /// </summary>
    public float valoreFloatIniziale, valoreFloatTweening, valoreFloatDaRaggiungere;
    /// <summary>
    /// Inizializza gives these arrays three slots each for Punch on children.
    /// </summary>
    public float[] listaValoriFloatIniziali, listaValoriFloatTweening;
    /// <summary>
    /// Jagged arrays with one inner array per child, indexed by child position.
    /// </summary>
    public float[][] listaValoriFloatInizialiChildren, listaValoriFloatTweeningChildren;
    public Quaternion valoreQuaternioneIniziale, valoreQuaternioneTweening, valoreQuaternioneDaRaggiungere;
    public Color valoreColoreIniziale, valoreColoreTweening, valoreColoreDaRaggiungere;
    /// <summary>
    /// Start colours, one per ElementoGrafico in the shared-material path. A child tween writes its
    /// own slot, found by sibling index.
    /// </summary>
    public Color[] listaValoriColoriIniziali, listaValoriColoriTweening;
    /// <summary>
    /// Start colours per renderer or child (outer index) and per material (inner index), for the
    /// non-shared path.
    /// </summary>
    public Color[][] listaValoriColoriInizialiChildren, listaValoriColoriTweeningChildren;

    /// <summary>
    /// Inizializza sets usaSharedMaterial to whether this differs from ElementoGrafico.Null. A
    /// graphic given here therefore sends Alfa and Colore down the ElementoGrafico path instead of
    /// the material path.
    /// </summary>
    public ElementoGrafico elementoGrafico;
    /// <summary>
    /// Alfa and the child path of Colore build their materials from this through
    /// CreaMaterialiSePresenti.
    /// </summary>
    public Material myMaterial;
    /// <summary>
    /// When null, colours go through the SetAlpha, GetColore and SetColore helpers; otherwise they
    /// go through Material.SetColor and GetColor with this property name.
    /// </summary>
    public string nomeProprietaColore;
    public ElementoGrafico[] listaElementiGraficiChildren;
    public AudioSource audioSource;
    public Action delayedCall;
    /// <summary>
    /// nonCancellabile also ends the whole scan in RimuoviTweenUguali once a match carrying it is
    /// reached, not just that one match. eliminaOnComplete is copied into prontoPerEssereEliminato
    /// when the tween completes.
    /// </summary>
    public bool nonCancellabile, eliminaOnComplete;
    /// <summary>
    /// Seconds to wait before the first applied frame, measured with the same clock as the rest of
    /// the tween (see GetDeltaTime).
    /// </summary>
    public float delay;
    /// <summary>
    /// Remaps time progress before sampling. For example, a curve giving 0.25 at time 0.5 makes the
    /// tween use GetPosizione(0.25) halfway through. For the Default, Muovi, Scala and Ruota kinds,
    /// RimuoviTweenUguali also compares this reference to decide which tweens count as duplicates.
    /// </summary>
    public AnimationCurve curvaAnimazione;
    public bool usaUnscaledTimeScale;
    public Action eventoOnStart, eventoOnComplete, eventoOnUpdate;
    public Action<float> eventoOnUpdateFloat;
    public Action<Vector2> eventoOnUpdateVector2;
    public Action<Vector3> eventoOnUpdateVector3;
    public Action<Color> eventoOnUpdateColor;
    public Action eventoOnCancel;
    /// <summary>
    /// Takes precedence over usaUnscaledTimeScale in GetDeltaTime.
    /// </summary>
    public bool runOnFixedUpdate;
    /// <summary>
    /// Checked before ignoraSeIsTweening in PlayTween. With both set, every tween of the kind is
    /// cancelled and the ignore check never runs.
    /// </summary>
    public bool cancellaTweenDelloStessoTipo;
    public bool localCoordinate, isAdditivo, ignoraSeIsTweening;
    /// <summary>
    /// Default means "use this tween's own tipoTween" in both PlayTween checks.
    /// </summary>
    public TipoTween tipoTweenDaControllare;
    /// <summary>
    /// Inizializza reassigns usaSharedMaterial from elementoGrafico, so after Play or PlayTween its
    /// value comes from that field and not from SetSharedMaterial.
    /// </summary>
    public bool usaSharedMaterial, agisceSuiChildren;
    /// <summary>
    /// Null means the material setup has not run yet. Alfa and Colore build it lazily on their
    /// first active frame and then reuse it.
    /// </summary>
    Material[] listaMaterialiSulRenderer;
    Material[][] listaMaterialiSulRendererChildren;
    /// <summary>
    /// Inizializza sets this to 1, so the material loops in Alfa and Colore write only the first
    /// material.
    /// </summary>
    int numeroMaterialiPresentiSulRenderer;
    /// <summary>
    /// Set only by SetFrom(float) and cleared only by Reset.
    /// </summary>
    bool hasSetFrom;
    /// <summary>
    /// Total accumulated time, delay included. Progress subtracts delay from it.
    /// </summary>
    float delayTrascorso;
    /// <summary>
    /// The progress after curvaAnimazione. With an overshooting curve it can leave the 0–1 range,
    /// while completion still follows the unremapped time.
    /// </summary>
    public float percentualeProgresso;
    public bool prontoPerEssereEliminato;
    /// <summary>
    /// fixedDeltaTime grows by Time.fixedDeltaTime on every frame past the delay, whichever clock
    /// is in use.
    /// </summary>
    float fixedDeltaTime, deltaTime;
    /// <summary>
    /// Makes sure onStart fires once per run; Inizializza clears it.
    /// </summary>
    bool eventoOnStartInvocato;
    LorrariaTween lorrariaTween;

    /// <summary>
    /// When true, Colore reads and writes the shared arrays at transform.GetSiblingIndex() instead
    /// of scanning the whole hierarchy.
    /// </summary>
    bool isChildren;
    public bool inizializzato;

    /// <summary>
    /// inPausa makes Update return before time is added, so the delay and the progress freeze.
    /// completato does the same after the tween completes.
    /// </summary>
    public bool inPausa, completato;

    public enum TipoTween
    {
        Default, Muovi, Scala, Ruota, ValoreFloat, Alfa, DelayedCall, Punch, Colore, ValoreVector3, ValoreVector2, Salto, Audio
    }

    /// <summary>
    /// A paused tween still counts as playing. A cancelled one stops counting as soon as Cancella
    /// flags it, even though completato stays false.
    /// </summary>
    public bool isPlaying
    {
        get
        {
            return !completato && !prontoPerEssereEliminato;
        }
    }

    /// <summary>
    /// Restores defaults before the instance is reused. eliminaOnComplete goes back to true, so a
    /// reused tween is removed on completion unless told otherwise again. The arrays and colour
    /// fields are not cleared here and carry over.
    /// </summary>
    public void Reset()
    {
        id = 0;
        tipoTween = TipoTween.Default;
        gameObject = null;
        transform = null;

        tempo = 0;
        curvaBezierMovimento = null;
        localCoordinate = false;

        muoviX = false;
        muoviY = false;
        muoviZ = false;

        hasSetFrom = false;
        delay = 0;
        curvaAnimazione = null;
        usaUnscaledTimeScale = false;

        valoreVector3DaRaggiungere = Vector3.zero;
        valoreVector2DaRaggiungere = Vector2.zero;

        valoreFloatDaRaggiungere = 0;
        
        valoreQuaternioneDaRaggiungere = Quaternion.identity;

        eventoOnStart = null;
        eventoOnComplete = null;
        eventoOnUpdate = null;
        eventoOnCancel = null;
        eventoOnUpdateFloat = null;
        eventoOnUpdateVector2 = null;
        eventoOnUpdateVector3 = null;
        eventoOnUpdateColor = null;
        runOnFixedUpdate = false;
        cancellaTweenDelloStessoTipo = false;

        localCoordinate = false;
        ignoraSeIsTweening = false;
        tipoTweenDaControllare = TipoTween.Default;
        isAdditivo = false;
        usaSharedMaterial = false;
        nonCancellabile = false;
        eliminaOnComplete = true;

        agisceSuiChildren = false;
        elementoGrafico = null;
        nomeProprietaColore = null;
        isChildren = false;

        delayedCall = null;

        audioSource = null;

        fixedDeltaTime = 0;
        eventoOnStartInvocato = false;
        delayTrascorso = 0;
        percentualeProgresso = 0;
        prontoPerEssereEliminato = false;
        completato =false;
        // Stays false on a reused tween until Play or PlayTween calls Inizializza again.
        inizializzato = false;
        inPausa = false;
    }

    /// <summary>
    /// Passing null brings back linear progress, so percentualeProgresso equals the time fraction.
    /// </summary>
    public Tween SetCurvaAnimazione(AnimationCurve curvaAnimazione)
    {
        this.curvaAnimazione = curvaAnimazione;

        return this;
    }

    /// <summary>
    /// Looks the curve up through LorrariaTween.Instance, so the manager must be reachable when
    /// this is called.
    /// </summary>
    public Tween SetCurvaAnimazione(TipoCurvaAnimazione tipoCurvaAnimazione)
    {
        this.curvaAnimazione = LorrariaTween.Instance.GetCurvaAnimazione(tipoCurvaAnimazione);

        return this;
    }

    /// <summary>
    /// When true, the tween measures time with Time.fixedDeltaTime whatever SetIgnoreTimeScale
    /// says.
    /// </summary>
    public Tween SetRunOnFixedUpdate(bool valore = true)
    {
        runOnFixedUpdate = valore;

        return this;
    }

    public Tween SetOnStart(Action eventoOnStart)
    {
        this.eventoOnStart = eventoOnStart;

        return this;
    }

    public Tween SetOnComplete(Action eventoOnComplete)
    {
        this.eventoOnComplete = eventoOnComplete;

        return this;
    }

    public Tween SetOnCancel(Action eventoOnCancel)
    {
        this.eventoOnCancel = eventoOnCancel;

        return this;
    }

    public Tween SetDelay(float delay)
    {
        this.delay = delay;

        return this;
    }

    public Tween SetIgnoreTimeScale(bool ignoraTimeScale = true)
    {
        usaUnscaledTimeScale = ignoraTimeScale;

        return this;
    }

    public Tween SetOnUpdate(Action eventoOnUpdate)
    {
        this.eventoOnUpdate = eventoOnUpdate;

        return this;
    }

    public Tween SetOnUpdate(Action<float> eventoOnUpdate)
    {
        this.eventoOnUpdateFloat = eventoOnUpdate;

        return this;
    }

    public Tween SetOnUpdate(Action<Vector3> eventoOnUpdate)
    {
        eventoOnUpdateVector3 = eventoOnUpdate;

        return this;
    }

    public Tween SetOnUpdate(Action<Vector2> eventoOnUpdate)
    {
        eventoOnUpdateVector2 = eventoOnUpdate;

        return this;
    }

    public Tween SetOnUpdate(Action<Color> eventoOnUpdate)
    {
        this.eventoOnUpdateColor = eventoOnUpdate;

        return this;
    }

    public Tween SetCancellaTweenSimili(bool cancella = true)
    {
        cancellaTweenDelloStessoTipo = cancella;

        return this;
    }

    /// <summary>
    /// Only this overload sets hasSetFrom; the Vector3, Quaternion and Color overloads just store
    /// their value.
    /// </summary>
    public Tween SetFrom(float valoreFloatIniziale)
    {
        this.valoreFloatIniziale = valoreFloatIniziale;

        hasSetFrom = true;

        return this;
    }

    public Tween SetFrom(Vector3 valoreVector3Iniziale)
    {
        this.valoreVector3Iniziale = valoreVector3Iniziale;

        return this;
    }

    public Tween SetFrom(Quaternion valoreQuaternioneIniziale)
    {
        this.valoreQuaternioneIniziale = valoreQuaternioneIniziale;

        return this;
    }

    public Tween SetFrom(Color valoreColoreIniziale)
    {
        this.valoreColoreIniziale = valoreColoreIniziale;

        return this;
    }

    public Tween SetLocalCoordinate(bool localCoordinate = true)
    {
        this.localCoordinate = localCoordinate;

        return this;
    }

    public Tween SetAdditivo(bool isAdditivo = true)
    {
        this.isAdditivo = isAdditivo;

        return this;
    }

    /// <summary>
    /// With the default type, PlayTween checks for tweens of this tween's own kind on the same
    /// object; any other value checks for that kind instead.
    /// </summary>
    public Tween SetIgnoraSeIsTweening(TipoTween tipoTweenDaControllare = TipoTween.Default, bool ignora = true)
    {
        ignoraSeIsTweening = ignora;
        this.tipoTweenDaControllare = tipoTweenDaControllare;

        return this;
    }

    public Tween SetNonCancellabile(bool nonCancellabile = true)
    {
        this.nonCancellabile = nonCancellabile;

        return this;
    }

    /// <summary>
    /// Inizializza overwrites usaSharedMaterial, so this value does not survive Play or PlayTween.
    /// </summary>
    public Tween SetSharedMaterial(bool cambiaShaderMaterial = true)
    {
        usaSharedMaterial = cambiaShaderMaterial;

        return this;
    }

    public Tween SetAgisceSuiChildren(bool agisceSuiChildren = true)
    {
        this.agisceSuiChildren = agisceSuiChildren;

        return this;
    }

    /// <summary>
    /// Play and PlayTween do not clear inPausa, so the tween is registered but does nothing until
    /// Riprendi is called.
    /// </summary>
    public Tween SetIniziaInPausa(bool inPausa = true)
    {
        this.inPausa = inPausa;

        return this;
    }

    /// <summary>
    /// The default argument is false, so calling it with no argument keeps the tween after
    /// completion. It then stays registered, with completato true and isPlaying false.
    /// </summary>
    public Tween SetNonEliminareOnComplete(bool eliminaOnComplete = false)
    {
        this.eliminaOnComplete = eliminaOnComplete;

        return this;
    }

    /// <summary>
    /// Example: with runOnFixedUpdate false, usaUnscaledTimeScale true and Time.timeScale 0,
    /// Time.deltaTime is 0, but Time.unscaledDeltaTime still advances the tween.
    /// </summary>
    float GetDeltaTime()
    {
        return runOnFixedUpdate ? Time.fixedDeltaTime : (!usaUnscaledTimeScale ? Time.deltaTime : Time.unscaledDeltaTime);
    }

    /// <summary>
    /// Called by both Play and PlayTween, so playing the same instance again restarts from zero
    /// delay and zero progress. inPausa and the user's settings are left untouched.
    /// </summary>
    void Inizializza()
    {
        fixedDeltaTime = 0;
        eventoOnStartInvocato = false;
        delayTrascorso = 0;
        percentualeProgresso = 0;

        usaSharedMaterial = elementoGrafico != ElementoGrafico.Null;
        listaElementiGraficiChildren = null;
        listaMaterialiSulRenderer = null;
        listaMaterialiSulRendererChildren = null;
        numeroMaterialiPresentiSulRenderer = 1;
        prontoPerEssereEliminato = false;
        completato = false;
        inizializzato = true;

        // The per-child arrays exist only when there is a transform and agisceSuiChildren is set.
        // They are sized by transform.childCount at the moment of the call.
        if (transform != null && agisceSuiChildren)
        {
            if (tipoTween == TipoTween.Punch)
            {
                listaValoriFloatIniziali = new float[3];
                listaValoriFloatTweening = new float[3];
                listaValoriFloatInizialiChildren = new float[transform.childCount][];
                listaValoriFloatTweeningChildren = new float[transform.childCount][];

                for(int i = 0; i < transform.childCount; i++)
                {
                    listaValoriFloatInizialiChildren[i] = new float[3];
                    listaValoriFloatTweeningChildren[i] = new float[3];
                }
            }
            else if (tipoTween == TipoTween.Colore || tipoTween == TipoTween.Alfa)
            {
                if (usaSharedMaterial)
                {
                    listaElementiGraficiChildren = new ElementoGrafico[transform.childCount];

                    listaValoriColoriIniziali = new Color[transform.childCount];
                    listaValoriColoriTweening = new Color[transform.childCount];
                }
                else
                {
                    listaMaterialiSulRendererChildren = new Material[transform.childCount][];
                    listaValoriColoriInizialiChildren = new Color[transform.childCount][];
                    listaValoriColoriTweeningChildren = new Color[transform.childCount][];
                }
            }
        }
    }

    /// <summary>
    /// Returns the curve-remapped value, not the raw time fraction.
    /// </summary>
    public float GetPercentualeProgresso()
    {
        return percentualeProgresso;
    }

    /// <summary>
    /// Advances one frame. Nothing is applied until the accumulated time reaches delay; after that,
    /// onStart fires once, percentualeProgresso follows the time past the delay over tempo (through
    /// curvaAnimazione when set) and the branch for tipoTween samples the curve; at the end the tween
    /// completes.
    /// </summary>
    public void Update()
    {
        if (inPausa || completato)
        {
            return;
        }

        deltaTime = GetDeltaTime();

        // Time adds up on every unpaused frame, during the delay as well as after it.
        delayTrascorso += deltaTime;

        if (delayTrascorso >= delay)
        {
            if (!eventoOnStartInvocato)
            {
                eventoOnStartInvocato = true;

                eventoOnStart?.Invoke();
            }

            // Example: delay 0.5, tempo 2 and delayTrascorso 1.5 give (1.5 − 0.5) / 2 = 0.5. The
            // clamp holds the value at 1 on frames past the end.
            float progressoTempo = tempo > 0 ? Mathf.Clamp01((delayTrascorso - delay) / tempo) : 1f;
            percentualeProgresso = curvaAnimazione != null ? curvaAnimazione.Evaluate(progressoTempo) : progressoTempo;

            switch (tipoTween)
            {
                case TipoTween.Default:
                    {
                        break;
                    }
                case TipoTween.Muovi:
                    {
                        if (gameObject == null)
                        {
                            Cancella();
                            return;
                        }

                        // With no curve, nothing is written, yet the tween still completes when
                        // its time runs out.
                        if (curvaBezierMovimento != null)
                        {
                            valoreVector3Tweening = curvaBezierMovimento.GetPosizione(percentualeProgresso);

                            if (localCoordinate)
                            {
                                transform.localPosition = valoreVector3Tweening;
                            }
                            else
                            {
                                transform.position = valoreVector3Tweening;
                            }
                        }

                        break;
                    }
                case TipoTween.Scala:
                    {
                        if (gameObject == null)
                        {
                            Cancella();
                            return;
                        }

                        if (curvaBezierMovimento != null)
                        {
                            valoreVector3Tweening = curvaBezierMovimento.GetPosizione(percentualeProgresso);

                            // The additive branch adds the sample on every frame, so the total
                            // change depends on the frame count. For example, a sample of (0.1,
                            // 0.1, 0.1) added for 60 frames grows the scale by 6 on each axis.
                            if (isAdditivo)
                            {
                                transform.localScale += valoreVector3Tweening;
                            }
                            else
                            {
                                transform.localScale = valoreVector3Tweening;
                            }
                        }

                        break;
                    }
                case TipoTween.Ruota:
                    {
                        if (gameObject == null)
                        {
                            Cancella();
                            return;
                        }

                        if (curvaBezierMovimento != null)
                        {
                            valoreVector3Tweening = curvaBezierMovimento.GetPosizione(percentualeProgresso);

                            // Only local coordinates add the sample; in world coordinates both the
                            // additive and the non-additive branch assign the sample directly.
                            if (isAdditivo)
                            {
                                if (localCoordinate)
                                {
                                    transform.localEulerAngles += valoreVector3Tweening;
                                }
                                else
                                {
                                    transform.eulerAngles = new Vector3(valoreVector3Tweening.x, valoreVector3Tweening.y, valoreVector3Tweening.z);
                                }
                            }
                            else
                            {
                                if (localCoordinate)
                                {
                                    transform.localEulerAngles = valoreVector3Tweening;
                                }
                                else
                                {
                                    transform.eulerAngles = new Vector3(valoreVector3Tweening.x, valoreVector3Tweening.y, valoreVector3Tweening.z);
                                }
                            }
                        }

                        break;
                    }
                case TipoTween.ValoreFloat:
                    {
                        if (curvaBezierMovimento != null)
                        {
                            // Only x is used. The callback below still runs when there is no
                            // curve, and then receives the last stored value.
                            float valoreFloatAttuale = curvaBezierMovimento.GetPosizione(percentualeProgresso).x;

                            if (isAdditivo)
                            {
                                valoreFloatTweening += valoreFloatAttuale;
                            }
                            else
                            {
                                valoreFloatTweening = valoreFloatAttuale;
                            }
                        }

                        eventoOnUpdateFloat?.Invoke(valoreFloatTweening);

                        break;
                    }
                case TipoTween.Alfa:
                    {
                        if (gameObject == null)
                        {
                            Cancella();
                            return;
                        }

                        // Setup on the first active frame. Materials built from myMaterial are
                        // assigned to the first Renderer found in the hierarchy, and that
                        // renderer's materials are read back and kept. The first of them is
                        // switched to transparent rendering so alpha changes show.
                        if (listaMaterialiSulRenderer == null && !usaSharedMaterial)
                        {
                            gameObject.GetComponentInChildren<Renderer>().materials = myMaterial.CreaMaterialiSePresenti();

                            listaMaterialiSulRenderer = gameObject.GetComponentInChildren<Renderer>().materials;

                            listaMaterialiSulRenderer[0].ExtCambiaModalitaRendering(ModalitaRendering.Transparente);
                        }

                        if (curvaBezierMovimento != null)
                        {
                            valoreFloatTweening = curvaBezierMovimento.GetPosizione(percentualeProgresso).x;

                            // The written colour is the start colour with only its alpha replaced
                            // by the sample.
                            valoreColoreTweening = valoreColoreIniziale;

                            valoreColoreTweening.a = valoreFloatTweening;

                            if (usaSharedMaterial)
                            {
                                elementoGrafico.SetAlpha(valoreFloatTweening);
                            }
                            else
                            {
                                if (nomeProprietaColore != null)
                                {
                                    for (int i = 0; i < numeroMaterialiPresentiSulRenderer; i++)
                                    {
                                        listaMaterialiSulRenderer[i].SetColor(nomeProprietaColore, valoreColoreTweening);
                                    }
                                }
                                else
                                {
                                    for (int i = 0; i < numeroMaterialiPresentiSulRenderer; i++)
                                    {
                                        listaMaterialiSulRenderer[i].SetAlpha(valoreFloatTweening);
                                    }
                                }
                            }
                        }

                        break;
                    }
                // The wait is this tween's own delay: the call runs once, the field is cleared and
                // the tween completes.
                case TipoTween.DelayedCall:
                    {
                        if (delayTrascorso >= delay)
                        {
                            // The field is cleared before the call, so a later frame finds null
                            // and invokes nothing.
                            Action chiamata = this.delayedCall;

                            this.delayedCall = null;

                            chiamata?.Invoke();
                        }

                        break;
                    }
                case TipoTween.Punch:
                    {
                        if (gameObject == null)
                        {
                            Cancella();
                            return;
                        }

                        if (delayTrascorso >= delay)
                        {
                            // The sample is an offset on valoreFloatIniziale. For example, a start
                            // of 2 and a sample of 0.3 put the chosen local axis at 2.3.
                            float valorePunch = curvaBezierMovimento.GetPosizione(percentualeProgresso).x;

                            if (muoviX)
                            {
                                // Only the first enabled axis is used, in the order X, Y, Z; the
                                // other two keep their coordinates.
                                transform.localPosition = transform.localPosition.ModificaX(valoreFloatIniziale + valorePunch);

                            }
                            else if (muoviY)
                            {
                                transform.localPosition = transform.localPosition.ModificaY(valoreFloatIniziale + valorePunch);
                            }
                            else if (muoviZ)
                            {
                                transform.localPosition = transform.localPosition.ModificaZ(valoreFloatIniziale + valorePunch);
                            }

                        }

                        break;
                    }
                case TipoTween.Colore:
                    {
                        if (gameObject == null)
                        {
                            Cancella();
                            return;
                        }

                        // The start colours are captured once, on the first active frame, and
                        // every later frame lerps from them.
                        if (listaMaterialiSulRenderer == null)
                        {
                            if (usaSharedMaterial)
                            {
                                if (isChildren)
                                {
                                    listaElementiGraficiChildren[transform.GetSiblingIndex()] = elementoGrafico;

                                    listaValoriColoriIniziali[transform.GetSiblingIndex()] = valoreColoreIniziale;
                                }
                                else
                                {
                                    // Without isChildren, every ElementoGrafico in the object and
                                    // its children is collected, along with its current colour. If
                                    // none is found, the array is empty and reading index 0 below
                                    // throws.
                                    listaElementiGraficiChildren = gameObject.GetComponentsInChildren<ElementoGrafico>();

                                    listaValoriColoriIniziali = new Color[listaElementiGraficiChildren.Length];

                                    for (int i = 0; i < listaElementiGraficiChildren.Length; i++)
                                    {
                                        listaValoriColoriIniziali[i] = listaElementiGraficiChildren[i].colore;
                                    }

                                    valoreColoreIniziale = listaValoriColoriIniziali[0];
                                }
                            }
                            else
                            {
                                if (isChildren)
                                {
                                    listaMaterialiSulRendererChildren[transform.GetSiblingIndex()] = myMaterial.CreaMaterialiSePresenti();

                                    listaMaterialiSulRenderer = listaMaterialiSulRendererChildren[transform.GetSiblingIndex()];

                                    listaValoriColoriInizialiChildren[transform.GetSiblingIndex()] = new Color[listaMaterialiSulRenderer.Length];

                                    for (int i = 0; i < listaMaterialiSulRenderer.Length; i++)
                                    {
                                        if (nomeProprietaColore != null)
                                        {
                                            listaValoriColoriInizialiChildren[transform.GetSiblingIndex()][i] = listaMaterialiSulRenderer[i].GetColor(nomeProprietaColore);
                                        }
                                        else
                                        {
                                            listaValoriColoriInizialiChildren[transform.GetSiblingIndex()][i] = listaMaterialiSulRenderer[i].GetColore();
                                        }
                                    }

                                    valoreColoreIniziale = listaValoriColoriInizialiChildren[transform.GetSiblingIndex()][0];
                                }
                                else
                                {
                                    // Covers renderers on inactive children too, and builds one
                                    // array of materials per renderer through the extension
                                    // method.
                                    listaMaterialiSulRendererChildren = gameObject.GetComponentsInChildren<Renderer>(true).CreaEListaDeiMaterialiSulRenderer();

                                    listaValoriColoriInizialiChildren = new Color[listaMaterialiSulRendererChildren.Length][];

                                    for (int i = 0; i < listaMaterialiSulRendererChildren.Length; i++)
                                    {
                                        listaValoriColoriInizialiChildren[i] = new Color[listaMaterialiSulRendererChildren[i].Length];

                                        for (int j = 0; j < listaMaterialiSulRendererChildren[i].Length; j++)
                                        {
                                            if (nomeProprietaColore != null)
                                            {
                                                listaValoriColoriInizialiChildren[i][j] = listaMaterialiSulRendererChildren[i][j].GetColor(nomeProprietaColore);
                                            }
                                            else
                                            {
                                                listaValoriColoriInizialiChildren[i][j] = listaMaterialiSulRendererChildren[i][j].GetColore();
                                            }
                                        }
                                    }

                                    valoreColoreIniziale = listaValoriColoriInizialiChildren[0][0];
                                }

                                // A child picks its own slot; the object itself is the first renderer
                                // GetComponentsInChildren finds.
                                listaMaterialiSulRenderer = listaMaterialiSulRendererChildren[isChildren ? transform.GetSiblingIndex() : 0];
                            }
                        }

                        // Example: a white start colour, a black target and progress 0.5 give mid
                        // grey on every collected graphic.
                        if (usaSharedMaterial)
                        {
                            if (isChildren)
                            {
                                // In the child path, valoreFloatTweening only takes the start
                                // alpha here; the colour itself is lerped on the next line.
                                valoreFloatTweening = listaValoriColoriIniziali[transform.GetSiblingIndex()].a;

                                elementoGrafico.colore = Color.Lerp(listaValoriColoriIniziali[transform.GetSiblingIndex()], valoreColoreDaRaggiungere, percentualeProgresso);
                            }
                            else
                            {
                                for(int i = 0; i < listaElementiGraficiChildren.Length; i++)
                                {
                                    listaElementiGraficiChildren[i].colore = Color.Lerp(listaValoriColoriIniziali[i], valoreColoreDaRaggiungere, percentualeProgresso);
                                }
                            }
                        }
                        else
                        {
                            // Lerps from the start colour of the slot's first material, even when
                            // the slot holds more than one.
                            if (isChildren)
                            {
                                valoreColoreTweening = Color.Lerp(listaValoriColoriInizialiChildren[transform.GetSiblingIndex()][0], valoreColoreDaRaggiungere, percentualeProgresso);
                            }
                            else
                            {
                                valoreColoreTweening = Color.Lerp(listaValoriColoriInizialiChildren[0][0], valoreColoreDaRaggiungere, percentualeProgresso);
                            }

                            if (nomeProprietaColore != null)
                            {
                                for (int i = 0; i < numeroMaterialiPresentiSulRenderer; i++)
                                {
                                    listaMaterialiSulRenderer[i].SetColor(nomeProprietaColore, valoreColoreTweening);
                                }
                            }
                            else
                            {
                                // Without a property name the colour goes to the material's own
                                // colour property, the one its start colour was read from.
                                for (int i = 0; i < numeroMaterialiPresentiSulRenderer; i++)
                                {
                                    listaMaterialiSulRenderer[i].SetColore(valoreColoreTweening);
                                }
                            }

                            
                        }

                        break;
                    }
                case TipoTween.ValoreVector3:
                    {
                        // A missing curve still invokes the callback, with the last stored vector.
                        if (curvaBezierMovimento != null)
                        {
                            valoreVector3Tweening = curvaBezierMovimento.GetPosizione(percentualeProgresso);
                        }

                        eventoOnUpdateVector3?.Invoke(valoreVector3Tweening);

                        break;
                    }
                case TipoTween.ValoreVector2:
                    {
                        if (curvaBezierMovimento != null)
                        {
                            valoreVector2Tweening = curvaBezierMovimento.GetPosizione(percentualeProgresso);
                        }

                        eventoOnUpdateVector2?.Invoke(valoreVector2Tweening);

                        break;
                    }
                case TipoTween.Salto:
                    {
                        if (gameObject == null)
                        {
                            Cancella();
                            return;
                        }

                        if (delayTrascorso >= delay)
                        {
                            if (curvaBezierMovimento != null)
                            {
                                valoreVector3Tweening = curvaBezierMovimento.GetPosizione(percentualeProgresso);

                                if (localCoordinate)
                                {
                                    transform.localPosition = valoreVector3Tweening;
                                }
                                else
                                {
                                    transform.position = valoreVector3Tweening;
                                }
                            }
                        }

                        break;
                    }
                case TipoTween.Audio:
                    {
                        // Volume is set straight to the sampled x value; there is no fade relative
                        // to the starting volume.
                        if (audioSource == null)
                        {
                            Cancella();
                            return;
                        }

                        if (curvaBezierMovimento != null)
                        {
                            valoreFloatTweening = curvaBezierMovimento.GetPosizione(percentualeProgresso).x;

                            audioSource.volume = valoreFloatTweening;
                        }

                        break;
                    }
            }

            // Fires on every active frame after the kind's work. On the last frame it runs before
            // onComplete.
            eventoOnUpdate?.Invoke();

            fixedDeltaTime += Time.fixedDeltaTime;

            // Completion follows the raw time fraction, so a curve that ends below 1 still
            // completes on time. Completato sets completato, after which Update returns early;
            // removal then depends on eliminaOnComplete.
            if (progressoTempo >= 1f && !prontoPerEssereEliminato)
            {
                Completato();

                prontoPerEssereEliminato = eliminaOnComplete;
            }
        }
    }

    /// <summary>
    /// Registers the tween without the duplicate removal and the cancel or ignore rules that
    /// PlayTween applies. It adds nothing when this instance is already in the manager's list and
    /// IsTweening, given this tween as its third argument, reports a similar tween.
    /// </summary>
    public Tween Play()
    {
        LorrariaTween gestoreTween = LorrariaTween.Instance;

        Inizializza();

        bool giaCiSonoTweenSimiliAQuestoInPlay = LorrariaTween.IsTweening(gameObject, tipoTween, this);
        bool questoTweenGiaInLista = gestoreTween.listaTween.Contains(this);

        if (giaCiSonoTweenSimiliAQuestoInPlay && questoTweenGiaInLista)
        {
            return this;
        }

        gestoreTween.AggiungiTween(this);

        return this;
    }

    /// <summary>
    /// Pausa and Riprendi both call the plain onUpdate callback once, so listeners can react to the
    /// change of state.
    /// </summary>
    public void Pausa()
    {
        inPausa = true;

        eventoOnUpdate?.Invoke();
    }

    public void Riprendi()
    {
        inPausa = false;

        eventoOnUpdate?.Invoke();
    }

    /// <summary>
    /// The order matters. Inizializza resets the run state, RimuoviTweenUguali cancels duplicates,
    /// and then either all tweens of the kind are cancelled or the ignore check may drop this
    /// tween. Only after that is the tween added to the manager and, with agisceSuiChildren,
    /// registered on the transform as well.
    /// </summary>
    public void PlayTween()
    {
        LorrariaTween gestoreTween = LorrariaTween.Instance;

        Inizializza();

        RimuoviTweenUguali();

        if (cancellaTweenDelloStessoTipo)
        {
            if (tipoTweenDaControllare == TipoTween.Default)
            {
                LorrariaTween.CancellaTutti(tipoTween);
            }
            else
            {
                LorrariaTween.CancellaTutti(tipoTweenDaControllare);
            }
        }
        else if (ignoraSeIsTweening)
        {
            if (tipoTweenDaControllare == TipoTween.Default)
            {
                if (LorrariaTween.IsTweening(gameObject, tipoTween, this))
                {
                    // This tween is dropped before it is ever added: onCancel fires and it is
                    // flagged for removal, so it never runs.
                    Cancella();

                    return;
                }
            }
            else
            {
                if (LorrariaTween.IsTweening(gameObject, tipoTweenDaControllare, this))
                {
                    Cancella();

                    return;
                }
            }

        }

        gestoreTween.AggiungiTween(this);

        if (agisceSuiChildren)
        {
            transform.AggiungiTween(this);
        }
    }

    /// <summary>
    /// Only flags the tween. completato stays false, so isPlaying turns false through
    /// prontoPerEssereEliminato. Passing false skips onCancel.
    /// </summary>
    public void Cancella(bool chiamaEventoOnCancel = true)
    {
        if (chiamaEventoOnCancel)
        {
            eventoOnCancel?.Invoke();
        }

        prontoPerEssereEliminato = true;
    }

    void Completato()
    {
        completato = true;

        eventoOnComplete?.Invoke();
    }

    /// <summary>
    /// Unlike Cancella, this sets completato, which makes Update return early, and leaves
    /// prontoPerEssereEliminato unchanged.
    /// </summary>
    void Cancellato()
    {
        completato = true;

        eventoOnCancel?.Invoke();
    }

    /// <summary>
    /// Cancels earlier tweens that match this one, walking the manager's list from last to first
    /// and skipping null entries. A match is another tween with the same kind on the same
    /// transform, or on the same gameObject when transform is null.
    /// </summary>
    void RimuoviTweenUguali()
    {
        System.Collections.Generic.List<Tween> tweeningList = LorrariaTween.Instance.listaTween;

        if (transform != null)
        {
            for (int i = tweeningList.Count - 1; i >= 0; i--)
            {
                Tween tween = tweeningList[i];

                if (tween == null)
                {
                    continue;
                }

                if (tween.transform == transform && tween.tipoTween == tipoTween)
                {
                    // For Default, Muovi, Scala and Ruota with a curve set, only tweens sharing
                    // the same AnimationCurve reference count as duplicates. Other kinds, or a
                    // null curve, match every tween of the same kind.
                    if ((tipoTween == TipoTween.Default || tipoTween == TipoTween.Muovi || tipoTween == TipoTween.Scala || tipoTween == TipoTween.Ruota) && curvaAnimazione != null)
                    {
                        if (tween.curvaAnimazione == curvaAnimazione)
                        {
                            if (tween.nonCancellabile)
                            {
                                // A protected match ends the whole scan, so matches earlier in the
                                // list are not cancelled either.
                                return;
                            }

                            tween.Cancella();

                            if (agisceSuiChildren)
                            {
                                // With agisceSuiChildren, the cancelled tween is also taken off
                                // the transform's own list through the extension method.
                                transform.RimuoviTweenSensaCancellarlo(tween);
                            }
                        }
                    }
                    else
                    {
                        if (tween.nonCancellabile)
                        {
                            return;
                        }

                        tween.Cancella();

                        if (agisceSuiChildren)
                        {
                            transform.RimuoviTweenSensaCancellarlo(tween);
                        }
                    }
                }
            }
        }
        else
        {
            for(int i = tweeningList.Count - 1; i >= 0; i--)
            {
                Tween tween = tweeningList[i];

                if(tween == null)
                {
                    continue;
                }

                if (tween.gameObject == gameObject && tween.tipoTween == tipoTween)
                {
                    // Here the protection check comes before the curve filter, so a protected
                    // tween with a different curve also stops the scan; in the transform branch it
                    // would be ignored.
                    if (tween.nonCancellabile)
                    {
                        return;
                    }

                    if ((tipoTween == TipoTween.Default || tipoTween == TipoTween.Muovi || tipoTween == TipoTween.Scala || tipoTween == TipoTween.Ruota) && curvaAnimazione != null)
                    {
                        if (tween.curvaAnimazione == curvaAnimazione)
                        {
                            tween.Cancella();
                        }
                    }
                    else
                    {
                        tween.Cancella();
                    }
                }
            }
        }
    }
}
