using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One hand of the player. It moves along the rungs with tweens and reports each finished action to
/// the rung and to giocatore. It also keeps the last two rungs taken.
/// </summary>
public class Mano : MonoBehaviour
{
    #region Components configurabili dall'inspector

    //Enum che dice se la mano è di sinistra o di destra
    [Header("Settaggi mano")]
    public TipoMano tipoMano;

    //Riferimento a chi è il giocatore proprietario della mano
    public Giocatore giocatore;

    #region Componenti per la parte di controllo dell'azione finita (bruciato o bucato)
    public float raggioControlloAzioneFinita;
    public LayerMask layerMaskControlloAzioneFinita;
    [ReadOnly]
    public Piolo pioloCorrente, ultimoPioloPreso, penultimoPioloPreso;
    [Header("Gestione bruciamento")]
    [ReadOnly]
    public bool isBruciando;

    [Header("Punto del range di controllo")]
    public Transform puntoDiControlloAzioneFinita;
    #endregion
    #endregion

    #region Componenti che si assegnano in automatico
    public ManoGrafica manoGrafica;

    //AudioSource con cui si riproducono i vari suoni della mano
    public AudioSource audioSource;

    [Header("Effetti audio per il brucia e buca")]
    public AudioClip suonoBruciato;
    public AudioClip suonoDannoBucato;

    public AudioSource audioSourceIncandescente;

    [Header("Particle System")]
    public ParticleSystem particellePreso;
    public ParticleSystem particelleMancato, particelleFumo, particelleBruciando, particelleBucato;

    #region Componenti per la parte di spostamento del delta in relazione a dove era e a dove si è spostata la mano

    //Delta spostamento mano
    Vector3 deltaMovimento;

    //Variabile dove memorizzo la vecchia posizione
    Vector3 oldPosizione;
    #endregion

    #endregion

    #region Variabili per la gestione delle ombre per mimetizzarsi sullo sfondo
    [SerializeReference]
    private ImpostazioniMano impostazioniMano;
    [HideInInspector]
    public Transform myTransform;
    #endregion

    [HideInInspector]
    public bool inizializzata;

    #region Componenti per gestire le tween

    [NonSerialized]
    public Tween tweenMovimento;
    [NonSerialized]
    public Tween tweenScala;

    #endregion

    [ReadOnly]
    public Collider[] colliderAzioneFinita;

    //Mano opposta a questa
    Mano manoInversa;

    //Distanza tra i blocchi sia in Y che in X
    float distanzaPioliY = Costanti.distanzaPioliY;
    float distanzaPioliX = Costanti.distanzaPioliX;

    [HideInInspector]
    public float timerBruciato;

    #region Getter del riferimento all'impostazioni di velocità della mano
    public ImpostazioniMano GetImpostazioniMano()
    {
        return impostazioniMano;
    }
    #endregion

    #region Ci dice se la mano è destra
    public bool IsDestra()
    {
        return tipoMano.IsDestra();
    }

    public bool IsSinistra()
    {
        return tipoMano.IsSinsitra();
    }

    public Mano Inversa()
    {
        //Controllo il tipo della mano
        switch (tipoMano)
        {
            //Se è destra, prendo la mano sinistra
            case TipoMano.Destra:
                return giocatore.manoSinistra;

                //Se è sinistra, prendo la destra
            case TipoMano.Sinistra:
                return giocatore.manoDestra;
        }
        // Only reached when tipoMano is neither Destra nor Sinistra.
        return null;
    }
    #endregion

    #region Metodi di Unity
    /// <summary>
    /// Caches the opposite hand for IsManoPiuInAlto and IsManoPiuInBasso. giocatore must already be
    /// assigned when Awake runs, or this throws.
    /// </summary>
    private void Awake()
    {
        myTransform = transform;

        //Memorizzo la mano opposta a questa
        manoInversa = Inversa();
    }

    #region Metodo per inizializzare la mano

    /// <summary>
    /// Metodo per inizializzare la mano
    /// </summary>
    /// <param name="impostazioni">Impostazioni della mano</param>
    /// <param name="skin">Skin da applicare alla mano</param>
    public void Inizializza (ImpostazioniMano impostazioni, Skin skin) 
    {
        //Assegno le impostazioniMano passate tramite parametro a quelle della mano
        impostazioniMano = impostazioni;

        // Every finish collider is switched on at init. PrendiColliderToccato returns the first
        // enabled one, and SvuotaCollider switches them all off again.
        foreach (var c in colliderAzioneFinita)
        {
            c.enabled = true;
        }

        //Se la velocità modificata non ė zero
        if (giocatore.velocita != 0)
        {
            //Aggiorna le velocità della mano tramite il metodo nelle Impostazioni
            impostazioniMano.AggiornaVelocita();
        }

        #region Setto la skin alla mano
        //Setto la skin della mano a quella passata come parametro
        manoGrafica.tipo = tipoMano;
        manoGrafica.Inizializza(skin);
        #endregion

        //La flaggo come inizializzata
        inizializzata = true;
    }

    #endregion

    #region Metodo per aggiornare il piolo corrente

    /// <summary>
    /// Metodo per settare il piolo corrente della manp
    /// </summary>
    /// <param name="piolo">Riferimento al nuovo piolo corrente</param>
    public void SetPioloCorrente(Piolo piolo)
    {
        //Imposto i pioli correnti
        pioloCorrente = piolo;
    }
    #endregion

    //Metodo chiamato ogni update
    void Update ()
    {
        //Se non sono in pausa
        if (giocatore.canTap)
        {
            //Se non c'ė un pioloCorrente esco
            if (pioloCorrente == null)
                return;

            //Se il piolo non è bucato ed il timer del piolo è maggiore della soglia di bruciatura
            if (timerBruciato >= impostazioniMano.sogliaBruciato && !isBruciando)
            {
                //Setto isBruciando a true
                SetBruciando(true);

                //isBruciando è true
                isBruciando = true;
            }

            //Se non sono in pausa
            if (giocatore.canTap)
            {
                //Incremento il timer dei secondi passati
                timerBruciato += Time.deltaTime;
            }
        }
    }
    #endregion

    #region Metodo per riprodurre un suono
    /// <summary>
    /// The audio object may have been switched off at the end of an action, so it is turned on
    /// again before playing.
    /// </summary>
    public void Suono(AudioClip suono)
    {
        //Se l'audioSource è disattiva, la riattiva (potrebbe essere spenta dalla finale)
        if (!audioSource.gameObject.activeSelf)
            audioSource.gameObject.SetActive(true);

        //Setto il clip passato come parametro
        audioSource.clip = suono;

        //Fa il play della traccia
        audioSource.Play();
    }
    #endregion

    #region Metodi per settare il brucia e il buca
    /// <summary>
    /// The burn sound plays only when valore is true. Clearing the flag is silent.
    /// </summary>
    public void SetBruciando(bool valore)
    {
        if (valore)
        {
            Suono(suonoBruciato);
        }

        isBruciando = valore;
    }
    #endregion

    #region Metodo per salire
    public void Sali(int pioli = 2, bool nonContareCombo = false, bool canTapAttivo = true, bool permettiDueManiSulloStessoPiolo = false)
    {
        #region Animazione sprite
        //Setto l'index dell'animazione in base al centro delle mani
        int index = (int)((giocatore.posizioneAttuale.y / distanzaPioliY) - pioli);

        //Se l'index è pari a 10 o maggiore
        if (index >= 10)
        {
            //Setto l'index della grafica a quello mod 10
            manoGrafica.SetAnimatoreSprite(index % 10);
        }
        //Altrimenti
        else
        {
            //Setto l'index a quello normale
            manoGrafica.SetAnimatoreSprite(index);
        }
        #endregion

        #region Animazione Mano
        int volte;
        // Finds which of the first four children of the movement root has an x closest to the
        // target x. The target is the centre ± pioli spacings, with + for the right hand.
        float distanzaMinima = Mathf.Infinity;

        //Giro 4 volte
        for (int i = 0; i < 4; ++i)
        {
            float calcolo = 0;

            if (tipoMano.IsDestra())
            {
                calcolo = Mathf.Abs(giocatore.posizioneAttuale.x + pioli * distanzaPioliX - giocatore.centro.GetChild(i).position.x);
            }
            else
            {
                calcolo = Mathf.Abs(giocatore.posizioneAttuale.x - pioli * distanzaPioliX - giocatore.centro.GetChild(i).position.x);
            }

            if (calcolo < distanzaMinima)
            {
                distanzaMinima = calcolo;
                volte = i;
            }
        }

        float destinazione;

        // Either hand moves up by pioli spacings: with pioli 2 and spacing 10 that is +20.
        destinazione = myTransform.position.y + (pioli * distanzaPioliY);

        //Setto la nuova coordianta
        CoordinateUtility.ImpostaCoordinata(CoordinateUtility.TipoCoordinata.Y, myTransform, destinazione);

        //Animazione della salita
        tweenMovimento = MuoviLocale(giocatore.centro.GetChild(0).GetChild((int)tipoMano * 2), new Vector3(0, -manoGrafica.distanzaOffset, 0), impostazioniMano.velocitaSalita, () =>
        {
            AzioneCompletata(TipoAzione.Sali, nonContareCombo, canTapAttivo, permettiDueManiSulloStessoPiolo);
        });

        //Setto il suono alla mano
        Suono(impostazioniMano.suonoSali);
        #endregion
    }
    #endregion

    #region Metodo per volare
    public void Vola(int pioli = 10, float velocita = 1.5f, bool nonContareCombo = false)
    {
        #region Animazione sprite
        //Setto l'index dell'animazione in base al centro delle mani
        int index = (int)((giocatore.posizioneAttuale.y / distanzaPioliY) - pioli);

        //Se l'index è pari a 10 o maggiore
        if (index >= 10)
        {
            //Setto l'index della grafica a quello mod 10
            manoGrafica.SetAnimatoreSprite(index % 10);
        }
        //Altrimenti
        else
        {
            //Setto l'index a quello normale
            manoGrafica.SetAnimatoreSprite(index);
        }
        #endregion

        #region Animazione Mano
        int volte;
        float distanzaMinima = Mathf.Infinity;

        //Giro 4 volte
        for (int i = 0; i < 4; ++i)
        {
            float calcolo = 0;

            if (IsDestra())
            {
                calcolo = Mathf.Abs(giocatore.posizioneAttuale.x + pioli * distanzaPioliX - giocatore.centro.GetChild(i).position.x);
            }
            else
            {
                calcolo = Mathf.Abs(giocatore.posizioneAttuale.x - pioli * distanzaPioliX - giocatore.centro.GetChild(i).position.x);
            }

            if (calcolo < distanzaMinima)
            {
                distanzaMinima = calcolo;
                volte = i;
            }
        }

        int direzione;

        //Setto la variabile direzione a 1: il volo porta in alto entrambe le mani
        direzione = 1;

        //Setto la nuova coordianta
        CoordinateUtility.ImpostaCoordinata(CoordinateUtility.TipoCoordinata.Y, myTransform, myTransform.position.y + (pioli * distanzaPioliY * direzione));

        //Animazione della salita
        tweenMovimento = MuoviLocale(giocatore.centro.GetChild(0).GetChild((int)tipoMano * 2), new Vector3(0, -manoGrafica.distanzaOffset, 0), velocita, () =>
        {
            AzioneCompletata(TipoAzione.VolandoRazzo, nonContareCombo);
        });

        //Setto il suono alla mano
        Suono(impostazioniMano.suonoVolo);
        #endregion

        // Marking the hand as burning here stops Update from starting a burn on the rung during
        // the flight.
        isBruciando = true;
    }
    #endregion

    #region Metodo per scendere
    public void ScendiDelay(int pioli = 2, float velocita = 0, float delay = 0)
    {
        // Scendi runs only after the delay, through a tween created on this GameObject.
        LorrariaTween.DelayedCall(gameObject, () =>
        {
            Scendi(pioli, velocita);
        }, delay);
    }

    public void Scendi(int pioli = 2, float velocita = 0)
    {
        //Senza velocità data uso quella della discesa
        if (velocita == 0)
            velocita = impostazioniMano.velocitaDiscesa;

        #region Animazione sprite
        //Setto l'index dell'animazione in base al centro delle mani
        int index = (int)((giocatore.posizioneAttuale.y / distanzaPioliY) + pioli);

        //Se l'index è pari a 10 o maggiore
        if (index >= 10)
        {
            //Setto l'index della grafica a quello mod 10
            manoGrafica.SetAnimatoreSprite(index % 10);
        }
        //Altrimenti
        else
        {
            //Setto l'index a quello normale
            manoGrafica.SetAnimatoreSprite(index);
        }
        #endregion

        #region Animazione Mano
        int volte;
        float distanzaMinima = Mathf.Infinity;

        //Giro 4 volte
        for (int i = 0; i < 4; ++i)
        {
            float calcolo = 0;

            if (IsDestra())
            {
                calcolo = Mathf.Abs(giocatore.posizioneAttuale.x + pioli * distanzaPioliX - giocatore.centro.GetChild(i).position.x);
            }
            else
            {
                calcolo = Mathf.Abs(giocatore.posizioneAttuale.x - pioli * distanzaPioliX - giocatore.centro.GetChild(i).position.x);
            }

            if (calcolo < distanzaMinima)
            {
                distanzaMinima = calcolo;
                volte = i;
            }
        }

        // Either hand moves down by pioli spacings.
        int direzione;

        //Setto la variabile direzione a -1
        direzione = -1;
        //Setto la nuova coordianta
        CoordinateUtility.ImpostaCoordinata(CoordinateUtility.TipoCoordinata.Y, myTransform, myTransform.position.y + (pioli * distanzaPioliY * direzione));

        //Scala della mani
        tweenScala = ScalaLocale(giocatore.centro.GetChild(0).GetChild((int)tipoMano * 2), new Vector3(0.7f,0.7f,0.7f), 0.3f, () =>
        {
            //Setto il suono alla mano
            Suono(impostazioniMano.suonoScendi);
        }
        );

        //Animazione della discesa
        tweenMovimento = MuoviLocale(giocatore.centro.GetChild(0).GetChild((int)tipoMano * 2), new Vector3(0, manoGrafica.distanzaOffset, 0), velocita, () =>
        {
            //Mando una vibrazione della mano per far capire che c'è stata una discesa
            StartCoroutine(manoGrafica.CoroutineVibraMano());

            AzioneCompletata(TipoAzione.Scendi);
        });
        #endregion
    }
    #endregion

    #region Metodo per saltare
    public void Salta(int pioli = Costanti.distanzaSalto)
    {
        #region Animazioni
        // The jump starts by running a 2-rung descent. The y move below covers only pioli - 2, so
        // the total is the full jump. Scendi's own tweenScala and tweenMovimento references are
        // replaced by the ones set here; the descent's move ends without completing an action, as
        // the jump's completion does that.
        Scendi(2);
        tweenMovimento.SetOnComplete(null);

        //Setto l'index dell'animazione in base al centro delle mani
        int index = (int)((giocatore.posizioneAttuale.y / distanzaPioliY));

        //Se l'index è pari a 10 o maggiore
        if (index >= 10)
        {
            //Setto l'index della grafica a quello mod 10
            manoGrafica.SetAnimatoreSprite(index % 10);
        }
        //Altrimenti
        else
        {
            //Setto l'index a quello normale
            manoGrafica.SetAnimatoreSprite(index);
        }

        #region Animazione mano
        int volte;
        float distanzaMinima = Mathf.Infinity;

        //Giro 4 volte
        for (int i = 0; i < 4; ++i)
        {
            float calcolo = 0;

            // Horizontal offset of the jump target from the players' centre coordinate. It is
            // positive for the right hand and negative for the left.
            float distanzaPalazzo = 0;

            if (IsDestra())
            {
                distanzaPalazzo = pioli * distanzaPioliX;
            }
            else if (IsSinistra())
            {
                distanzaPalazzo = -pioli * distanzaPioliX;
            }

            // For an even jump length, the target is pushed half a spacing further right. For
            // example, with pioli 12 and spacing 1, a right hand aims at +12.5 and a left hand at
            // -11.5.
            if (pioli % 2 == 0)
            {
                distanzaPalazzo += distanzaPioliX * 0.5f;
            }

            if (IsDestra())
            {
                calcolo = Mathf.Abs(giocatore.posizioneAttuale.x + distanzaPalazzo - giocatore.centro.GetChild(i).position.x);
            }
            else
            {
                calcolo = Mathf.Abs(giocatore.posizioneAttuale.x + distanzaPalazzo - giocatore.centro.GetChild(i).position.x);
            }

            if (calcolo < distanzaMinima)
            {
                distanzaMinima = calcolo;
                volte = i;
            }
        }

        //Scala della mani
        tweenScala = ScalaLocale(giocatore.centro.GetChild(0).GetChild((int)tipoMano * 2), new Vector3(0.7f, 0.7f, 0.7f), 0.2f, () =>
        {
            // The y move is (pioli - 2) spacings. For example, with pioli 12 and spacing 1 the
            // hand moves 10 here, on top of the 2 from Scendi. This runs only after the 0.2 s
            // scale tween ends.
            int direzione;

            //Setto la variabile direzione a 1
            direzione = 1;

            //Se la mano è destra
            if (IsDestra())
            {
                //Direzione è 1
                direzione = 1;
            }
            else if (IsSinistra())
            {
                //Direzione è -1
                direzione = -1;
            }

            //Setto la nuova coordianta y
            CoordinateUtility.ImpostaCoordinata(CoordinateUtility.TipoCoordinata.Y, myTransform, myTransform.position.y + ((pioli - 2) * distanzaPioliY * direzione));

            //Setto il suono alla mano
            Suono(impostazioniMano.suonoSali);

            //Animazione del salto
            tweenMovimento = MuoviLocale(giocatore.centro.GetChild(0).GetChild(((int)tipoMano * 2) + 1), new Vector3(0, -manoGrafica.distanzaOffset * 2, 0), impostazioniMano.velocitaSalto, () =>
            {
                //Setto la nuova coordianta x
                CoordinateUtility.ImpostaCoordinata(CoordinateUtility.TipoCoordinata.X, myTransform, giocatore.posizioneAttuale.x + ((tipoMano.IsDestra()) ? pioli : pioli * -1) * distanzaPioliX);

                //Salto completato
                AzioneCompletata(TipoAzione.Salta);
            });
        });
        #endregion

        #endregion
    }

    /// <summary>
    /// The hand is first placed at the given x, then does the normal jump from there.
    /// </summary>
    public void SaltaSecondario(float coordinataDiPartenza, int pioli = Costanti.distanzaSalto)
    {
        //Setto la nuova coordianta x
        CoordinateUtility.ImpostaCoordinata(CoordinateUtility.TipoCoordinata.X, myTransform, coordinataDiPartenza);

        Salta(pioli);
    }
    #endregion

    #region Metodo per appendersi

    //Metodo per appendersi ad un piolo
    public void Appenditi()
    {
        #region Animazioni
        int direzione;

        //Setto la variabile direzione a 1: la mano si appende al piolo sopra
        direzione = 1;

        //Setto l'index dell'animazione in base al centro delle mani
        int index = (int)((giocatore.posizioneAttuale.y / distanzaPioliY) + (distanzaPioliY));

        //Se l'index è pari a 10 o maggiore
        if (index >= 10)
        {
            //Setto l'index della grafica a quello mod 10
            manoGrafica.SetAnimatoreSprite(index % 10);
        }
        //Altrimenti
        else
        {
            //Setto l'index a quello normale
            manoGrafica.SetAnimatoreSprite(index);
        }

        #region Animazione mano
        int volte = 0;
        float distanzaMinima = Mathf.Infinity;

        //Giro 4 volte
        for (int i = 0; i < 4; ++i)
        {
            float calcolo = 0;

            if (IsDestra())
            {
                calcolo = Mathf.Abs(giocatore.posizioneAttuale.x + (distanzaPioliX * direzione) - giocatore.centro.GetChild(i).position.x);
            }
            else
            {
                calcolo = Mathf.Abs(giocatore.posizioneAttuale.x - (distanzaPioliX * direzione) - giocatore.centro.GetChild(i).position.x);
            }

            if (calcolo < distanzaMinima)
            {
                distanzaMinima = calcolo;
                volte = i;
            }
        }

        //Setto la nuova coordianta x
        CoordinateUtility.ImpostaCoordinata(CoordinateUtility.TipoCoordinata.X, myTransform, giocatore.centro.GetChild(volte).position.x);

        //Setto la nuova coordianta y
        CoordinateUtility.ImpostaCoordinata(CoordinateUtility.TipoCoordinata.Y, myTransform, myTransform.position.y + (distanzaPioliY * direzione));

        //Setto il suono alla mano
        Suono(impostazioniMano.suonoAppendi);

        //Animazione appendimento
        tweenMovimento = MuoviLocale(giocatore.centro.GetChild(0).GetChild((int)tipoMano * 2), new Vector3(0, -manoGrafica.distanzaOffset * 2, 0), impostazioniMano.velocitaAppenditi, () =>
        {
            AzioneCompletata(TipoAzione.Appenditi);
        });
        #endregion

        #endregion
    }
    #endregion

    #region Metodo per shimmyare sui pioli

    //Metodo per fare lo shimmy
    public void Shimmy(DirezioneShimmy direzione)
    {
        float direzionePalazzo = 0;

        #region Animazioni
        switch (direzione)
        {
            case DirezioneShimmy.Destra:
                direzionePalazzo = distanzaPioliX;
                break;

            case DirezioneShimmy.Sinistra:
                direzionePalazzo = -distanzaPioliX;
                break;
        }

        //Setto la nuova coordianta x
        CoordinateUtility.ImpostaCoordinata(CoordinateUtility.TipoCoordinata.X, myTransform, giocatore.posizioneAttuale.x + direzionePalazzo);

        //Setto il suono alla mano
        Suono(impostazioniMano.suonoScambiaMani);

        //Animazione dello shimmy
        tweenMovimento = MuoviLocale(giocatore.centro.GetChild(0).GetChild((int)tipoMano * 2), new Vector3(0, UnityEngine.Random.Range(-manoGrafica.distanzaOffset/2, -manoGrafica.distanzaOffset), 0), impostazioniMano.velocitaShimmy, () =>
        {
            AzioneCompletata(TipoAzione.Shimmy);
        });
        #endregion
    }
    #endregion

    #region Metodo per teletrasportarsi
    /// <summary>
    /// With pioli of 0 or less, the target is coordinataPartenza shifted by pioli spacings.
    /// Otherwise the target is measured from 30 spacings back. For example, a right hand with pioli
    /// 3 and spacing 1 lands at start - 27. Everything runs after the body has shrunk over a third
    /// of velocitaTeletrasporto.
    /// </summary>
    public void Teletrasporta(int pioli, float coordinataPartenza)
    {
        #region Animazioni

        //Animazione dello shrink e non
        tweenScala = ScalaLocale(giocatore.transform.GetChild(0), new Vector3(0, 0, 0), impostazioniMano.velocitaTeletrasporto / 3, () =>
        {
            #region Calcolo la coordinata di arrivo

            //Se il piolo è speciale
            if (pioli <= 0)
            {
                //Se la mano è destra devo prenderla da sinistra e teletrasportarla a destra
                if (IsDestra())
                {
                    //Setto una coordinata per teletrasportare la mano
                    CoordinateUtility.ImpostaCoordinata(CoordinateUtility.TipoCoordinata.X, myTransform, coordinataPartenza + pioli * distanzaPioliX);
                }
                //Se la mano è a sinistra
                else
                {
                    //Setto una coordinata per teletrasportare la mano
                    CoordinateUtility.ImpostaCoordinata(CoordinateUtility.TipoCoordinata.X, myTransform, coordinataPartenza - pioli * distanzaPioliX);
                }
            }
            else
            {
                //Se la mano è destra devo prenderla da sinistra e teletrasportarla a destra
                if (IsDestra())
                {
                    //Setto una coordinata per teletrasportare la mano
                    CoordinateUtility.ImpostaCoordinata(CoordinateUtility.TipoCoordinata.X, myTransform, coordinataPartenza - (30 * distanzaPioliX) + pioli * distanzaPioliX);
                }
                //Se la mano è a sinistra
                else
                {
                    //Setto una coordinata per teletrasportare la mano
                    CoordinateUtility.ImpostaCoordinata(CoordinateUtility.TipoCoordinata.X, myTransform, coordinataPartenza + (30 * distanzaPioliX) - pioli * distanzaPioliX);
                }
            }
            #endregion

            #region Animazione dello scopiazzo
            //Setto il suono alla mano
            Suono(impostazioniMano.suonoScambiaMani);

            // Move, then grow back over a third of velocitaTeletrasporto. Only at that point is
            // the pause cleared and TeletrasportoFinale reported, so the player stays paused for
            // the whole sequence.
            tweenMovimento = MuoviLocale(giocatore.centro.GetChild(0).GetChild((int)tipoMano * 2), new Vector3(0, -manoGrafica.distanzaOffset, 0), impostazioniMano.velocitaTeletrasporto, () =>
            {
                //Animazione dallo shrink e non
                tweenScala = ScalaLocale(giocatore.transform.GetChild(0), new Vector3(1, 1, 1), impostazioniMano.velocitaTeletrasporto / 3, () => { giocatore.canTap = true; AzioneCompletata(TipoAzione.Teletrasporto); });
            });
            #endregion

        });
        #endregion
    }
    #endregion

    #region Tween locali della grafica
    /// <summary>
    /// Porta la posizione locale di t a posizione in tempo secondi, poi fa la chiamata data.
    /// </summary>
    private static Tween MuoviLocale(Transform t, Vector3 posizione, float tempo, Action fine)
    {
        return LorrariaTween.Muovi(t.gameObject, new CurvaBezier { puntoIniziale = t.localPosition, manigliaIniziale = t.localPosition, manigliaFinale = posizione, puntoFinale = posizione }, tempo).SetLocalCoordinate().SetOnComplete(fine);
    }

    /// <summary>
    /// Porta la scala locale di t a scala in tempo secondi, poi fa la chiamata data.
    /// </summary>
    private static Tween ScalaLocale(Transform t, Vector3 scala, float tempo, Action fine)
    {
        return LorrariaTween.Scala(t.gameObject, scala, tempo).SetOnComplete(fine);
    }
    #endregion

    #region Metodo per morire
    public void Muori(TipoMorte tipoMorte)
    {
        #region Animazioni
        switch (tipoMorte)
        {

            #region Buco
            // Each death case parents its particles to the current rung, so they stay with it.
            // This needs a current rung, and the particle timer switches them off later.
            case TipoMorte.Buca:
                #region Animazione Foxy
                manoGrafica.SetAnimatoreSprite(Mathf.FloorToInt((giocatore.posizioneAttuale.y / distanzaPioliY)), 3);
                #endregion

                #region Animazioni della mano
                //Setto la velocità a 0 nel caso in cui era impostata a più di 0
                giocatore.velocita = 0;

                //Setto il suono alla mano
                Suono(impostazioniMano.suonoScendi);

                tweenMovimento = MuoviLocale(giocatore.centro.GetChild(0).GetChild((int)tipoMano * 2), new Vector3(0, manoGrafica.distanzaOffset, 0), impostazioniMano.velocitaSalita, () =>
                {
                    AzioneCompletata(TipoAzione.Morendo);
                });
                #endregion

                #region Particle System
                //Setto la posizione aggiustata delle particlle
                Vector3 posizioneAggiustataParticelle = new Vector3(pioloCorrente.transform.position.x, myTransform.position.y, pioloCorrente.transform.position.z + 1.3f);

                //Assegno il piolo corrente alle particelle
                particelleBucato.transform.parent = pioloCorrente.transform;

                //Setto la posizione delle particelle
                particelleBucato.transform.position = posizioneAggiustataParticelle;

                //Setto tramite un timer la disattivazione del particle system
                LorrariaTween.DelayedCall(particelleBucato.gameObject, () => particelleBucato.gameObject.SetActive(false), 2.5f);

                //Stop del particle system
                particelleBucato.Stop();

                //Faccio partire il particle system di nuovo
                particelleBucato.Play();
                #endregion

                break;
            #endregion

            #region Brucia
            #region normale
            case TipoMorte.BruciaNormale:
                #region Animazione Foxy
                //Muore bruciato
                manoGrafica.SetAnimatoreSprite(Mathf.FloorToInt((giocatore.posizioneAttuale.y / distanzaPioliY)), 2);
                #endregion

                #region Animazioni della mano
                //Setto la velocità a 0 nel caso in cui era impostata a più di 0
                giocatore.velocita = 0;

                //Setto il suono alla mano
                Suono(impostazioniMano.suonoScendi);

                tweenMovimento = MuoviLocale(giocatore.centro.GetChild(0).GetChild((int)tipoMano * 2), new Vector3(0, manoGrafica.distanzaOffset, 0), impostazioniMano.velocitaSalita, () =>
                {
                    AzioneCompletata(TipoAzione.Morendo);
                });
                #endregion

                #region Particle System
                //Setto la posizione aggiustata delle particlle
                Vector3 posizioneAggiustataParticelleNormale = new Vector3(pioloCorrente.transform.position.x, myTransform.position.y, pioloCorrente.transform.position.z - 1.3f);

                //Assegno il piolo corrente alle particelle
                particelleFumo.transform.parent = pioloCorrente.transform;

                //Setto la posizione delle particelle
                particelleFumo.transform.position = posizioneAggiustataParticelleNormale;

                //Setto tramite un timer la disattivazione del particle system
                LorrariaTween.DelayedCall(particelleFumo.gameObject, () => particelleFumo.gameObject.SetActive(false), 3);

                //Stop del particle system
                particelleFumo.Stop();

                //Faccio partire il particle system di nuovo
                particelleFumo.Play();
                #endregion

                break;
            #endregion

            #region incandescente
            case TipoMorte.BruciaIncandescente:
                #region Animazione Foxy
                //Muore bruciato
                manoGrafica.SetAnimatoreSprite(Mathf.FloorToInt((giocatore.posizioneAttuale.y / distanzaPioliY)), 2);
                #endregion

                #region Animazioni della mano
                //Setto la velocità a 0 nel caso in cui era impostata a più di 0
                giocatore.velocita = 0;

                //Setto il suono alla mano
                Suono(impostazioniMano.suonoScendi);

                tweenMovimento = MuoviLocale(giocatore.centro.GetChild(0).GetChild((int)tipoMano * 2), new Vector3(0, manoGrafica.distanzaOffset, 0), impostazioniMano.velocitaSalita, () =>
                {
                    AzioneCompletata(TipoAzione.Morendo);
                });
                #endregion

                #region Particle System

                //Assegno il piolo corrente alle particelle
                particelleBruciando.transform.parent = pioloCorrente.transform;

                //Setto la posizione delle particelle
                particelleBruciando.transform.localPosition = Vector3.zero;

                //Setto tramite un timer la disattivazione del particle system
                LorrariaTween.DelayedCall(particelleBruciando.gameObject, () => particelleBruciando.gameObject.SetActive(false), 2.5f);

                //Stop del particle system
                particelleBruciando.Stop();

                //Faccio partire il particle system di nuovo
                particelleBruciando.Play();
                #endregion
                break;
                #endregion

            #endregion
        }
        #endregion
    }
    #endregion

    #region Metodo per bloccare la mano
    public void Blocca()
    {
        #region Animazioni della mano
        //Setto la velocità a 0 nel caso in cui era impostata a più di 0
        giocatore.velocita = 0;
        #endregion
    }
    #endregion

    #region Metodo per decretare la fine dell'azione
    private void AzioneCompletata(TipoAzione azione, bool nonContareCombo = false, bool canTapAttivo = true, bool permettiDueManiSulloStessoPiolo = false)
    {
        #region Caso di salto non completato
        // A dead player's hands finish their moves without completing them: taps stay off until
        // the respawn's countdown gives them back.
        if (giocatore.isMorto)
            return;

        // The pause is cleared before anything else. As a result, the isPaused checks below see
        // false unless a call made in between sets it again.
        giocatore.canTap = true;

        //Se l'azione è un salto
        if (azione == TipoAzione.Salta)
        {
            //Se c'è un piolo corrente
            if (pioloCorrente != null)
            {
                //Se non sono in pausa e non è stata contata la combo in passato
                if (giocatore.canTap && !giocatore.isMorto)
                {
                    //Il centro delle mani si trova nel punto corretto
                    CentraMani(() =>
                    {
                        //Impostare le impostazioni
                        giocatore.AumentaCombo();
                    });
                }
            }
            //Se non ho un piolo corrente
            else
            {
                //Centro il corpo del personaggio
                CentraMani();

                //Faccio cadere le mani, perché bucato
                if (!IsOnPioloVietatoScambiareMani())
                    giocatore.PioloMancato();
            }
        }

        // A descent ends with the final tap animation and a re-centre.
        if (azione == TipoAzione.Scendi)
        {
            //Riproduco in modo vibroso l'atterraggio della foxy
            manoGrafica.PlayTapTapFinale();

            //Centro il corpo del personaggio
            CentraMani();
        }
        #endregion

        //Se c'è un piolo corrente
        if (pioloCorrente != null)
        {
            //Passo al piolo le azioni da gestire
            pioloCorrente.Toccato(this);
        }

        #region Caso di azioni concluse

        #region Calcolo del delta movimento tra l'ultimo e il penultimo frame
        //Setto la posizione attuale dei pioli sottoforma del blocco iniziale
        Vector3 posizioneIniziale = new Vector3(giocatore.centro.position.x, 0, 0);

        // Keeps the hand's own y, so the delta is only the root's vertical offset from this hand.
        posizioneIniziale.y = myTransform.position.y;

        //Calcolo qual ė il delta della nuova posizione rispetto alla vecchia
        deltaMovimento = giocatore.centro.position - posizioneIniziale;

        //Se c'è stato un movimento
        if (deltaMovimento != Vector3.zero)
        {
            //Setto la vecchia posizione della piattaforma
            giocatore.centro.position = posizioneIniziale;
        }

        #endregion

        #region Azioni da fare

        //Se non sono in pausa e non è stata contata la combo in passato
        if (giocatore.canTap && !giocatore.isMorto && pioloCorrente != null && pioloCorrente.dati.tipo != TipoPiolo.Spezzato)
        {
            //Il centro delle mani si trova nel punto corretto
            CentraMani(() =>
            {
                //Impostare le impostazioni
                giocatore.AumentaCombo();
            });
        }

        //Setto la velocità a 0
        giocatore.velocita = 0;

        //Disattivo l'audio source
        audioSource.gameObject.SetActive(false);

        #endregion

        #region Salvo l'ultimo e il penultimo piolo preso

        #region Setto il penultimo piolo preso
        //Se il penultimo piolo preso non è nullo
        if (penultimoPioloPreso)
        {
            //Tolgo l'immagine dietro al penultimo piolo preso
            penultimoPioloPreso.imgDietro.sprite = null;
        }

        //Setto il penultimo piolo come il dieminico penultimo piolo preso
        penultimoPioloPreso = ultimoPioloPreso;
        #endregion

        #region Setto l'ultimo piolo preso
        //Se il piolo corrente non è nullo
        if (pioloCorrente)
        {
            //Setto il piolo corrente ad ultimo piolo preso
            ultimoPioloPreso = pioloCorrente;

            //Se non è stata azione persa e rimessa
            if (!permettiDueManiSulloStessoPiolo)
            {
                //Se l'immagine dietro all'ultimo piolo è non nulla
                if (ultimoPioloPreso.imgDietro)
                {
                    //Setto lo sprite all'immagine dietro all'ultimo piolo
                    ultimoPioloPreso.imgDietro.sprite = ultimoPioloPreso.spriteRosa;
                }
            }
        }
        #endregion
        #endregion

        #region Impostazioni del tap attivo
        // The tap state is set for every action. The default is true, and only Sali passes its own
        // value through.
        giocatore.SetCanTap(canTapAttivo);
        #endregion

        #region Azioni per terminare l'azione
        // Skipped when two hands share a rung, so the player does not get a second completion for
        // the same action.
        if (!permettiDueManiSulloStessoPiolo)
        {
            //Faccio la chiamata al giocatore di azione completata: piolo preso, o mancato se non c'è.
            //La presa è già contata nella combo (AumentaCombo sopra), quindi non la chiude: la combo finisce col suo timer
            if (pioloCorrente != null)
                giocatore.PioloPreso(this, true, canTapAttivo);
            else
                giocatore.PioloMancato();
        }
        #endregion

        #endregion
    }
    #endregion

    #region Azioni da fare con piolo toccato in base al tipo piolo

    #region Colision con il piolo elettrico
    /// <summary>
    /// Stops the player and shows burning smoke on the rung. The death follows after a delay.
    /// </summary>
    public void ToccaPioloElettrico(Piolo piolo)
    {

        //Uso la coroutine
        StartCoroutine(CoroutinePioloElettricoToccato());

        #region Animazioni

        //Mando una vibrazione della mano per far capire che c'è stato il tocco
        StartCoroutine(manoGrafica.CoroutineVibraMano());

        //Dico a Foxy di bruciarsi
        manoGrafica.SetAnimatoreSprite(Mathf.FloorToInt((giocatore.posizioneAttuale.y / distanzaPioliY)), 2);

        #region Animazione della mano
        //Setto la velocità a 0
        giocatore.velocita = 0;
        #endregion

        #region Particle System

        //Setto la posizione aggiustata delle particlle
        Vector3 posizioneAggiustataParticelle = piolo.transform.position;

        //Assegno il piolo corrente alle particelle
        particelleFumo.transform.parent = piolo.transform;

        //Setto la posizione delle particelle
        particelleFumo.transform.position = posizioneAggiustataParticelle;

        //Setto tramite un timer la disattivazione del particle system
        LorrariaTween.DelayedCall(particelleFumo.gameObject, () => particelleFumo.gameObject.SetActive(false), 2.5f);

        //Stop del particle system
        particelleFumo.Stop();

        //Faccio partire il particle system di nuovo
        particelleFumo.Play();
        #endregion
        #endregion
    }

    private IEnumerator CoroutinePioloElettricoToccato()
    {
        //Passo due secondi
        yield return new WaitForSeconds(2);

        // The pause is cleared right before the death call.
        giocatore.canTap = true;

        //Faccio la chiamata al giocatore di morto tocco
        giocatore.Muori(TipoMorte.BruciaNormale);
    }
    #endregion

    #region Colision con il piolo magnetico
    public void ToccaPioloMagnetico(Piolo piolo)
    {
        //Faccio la chiamata al giocatore di morto tocco
        giocatore.Muori(TipoMorte.BruciaNormale);
    }
    #endregion

    #region Colision con il piolo spinato
    /// <summary>
    /// Stops the player and shows a fall sprite that depends on which side of the rung the player
    /// is on, then triggers the holed death.
    /// </summary>
    public void ToccaPioloSpinato(Piolo piolo)
    {
        //Setto la velocità a 0
        giocatore.velocita = 0;

        //Calcolo la distanza tra il centro delle mani e il piolo
        float distanzaDalPiolo = giocatore.posizioneAttuale.x - piolo.transform.position.x;

        //Setto l'index a 7
        int index = 7;

        //Se la posizione del gliocatore è maggiore di quella del piolo
        if (distanzaDalPiolo > 0)
        {
            //Incremento l'index di 3
            index += 3;
        }

        //Dico a Foxy di cadere dal basso
        manoGrafica.SetAnimatoreSprite(index);

        //Faccio la chiamata al giocatore di morto tocco
        giocatore.Muori(TipoMorte.Buca);
    }
    #endregion

    #region Colision con il piolo salterino
    public void ToccaPioloSalterino(Piolo piolo)
    {
        //Mando una vibrazione della mano per far capire che c'è stato il tocco
        StartCoroutine(manoGrafica.CoroutineVibraMano());

        //Il piolo salterino fa saltare il giocatore
        piolo.moduloSalterino.Suona();
        giocatore.Salta(true);
    }
    #endregion

    #region Colision con il piolo invertito
    public void ToccaPioloInvertito(Piolo piolo)
    {
        //Mando una vibrazione della mano per far capire che c'è stato il tocco
        StartCoroutine(manoGrafica.CoroutineVibraMano());

    }
    #endregion

    #region Colision con il piolo teletrasporta
    public void ToccaPioloTeletrasporto(Piolo piolo)
    {
        //Mando una vibrazione della mano per far capire che c'è stato il tocco
        StartCoroutine(manoGrafica.CoroutineVibraMano());

        //Setto l'index a un valore non null
        int index = 0;

        //Controllo il tipo di punti
        switch (piolo.tipoPunti)
        {
            //Se il tipo di punti ė una x2
            case TipoPunti.x2Pioli:

                //Imposto l'index a 2
                index = 2;
                break;

            //Se il tipo di punti ė una x3
            case TipoPunti.x3Pioli:

                //Imposto l'index a 3
                index = 3;
                break;

            //Se il tipo di punti è 0
            case TipoPunti.zeroPioli:

                //Imposto l'index a 0
                index = 0;
                break;

            //Default non faccio niente
            default:
                break;
        }

        //Triggerizzo il teletrasporto delle due mani del giocatore
        Teletrasporta(index, giocatore.posizioneAttuale.x);
        manoInversa.Teletrasporta(index, giocatore.posizioneAttuale.x);
    }
    #endregion

    #region Colision con il piolo spezzato
    public void ToccaPioloSpezzato(Piolo piolo)
    {
        #region Animazioni

        //Mando una vibrazione della mano per far capire che c'è stato il tocco
        StartCoroutine(manoGrafica.CoroutineVibraMano());

        //Coroutine per l'impostazione del piolo spezzato
        StartCoroutine(ToccaPioloSpezzatoCoroutine(piolo));

        #endregion
    }

    private IEnumerator ToccaPioloSpezzatoCoroutine(Piolo piolo)
    {
        //Aspetto la fine del frame
        yield return new WaitForEndOfFrame();

        //Aspetto che il piolo spezzato sparisca o che la mano lo lasci
        yield return new WaitUntil(() => piolo == null || pioloCorrente != piolo);

        //Se la mano era ancora sul piolo spezzato, cade
        if (pioloCorrente == null)
            giocatore.PioloMancato();
    }
    #endregion

    #region Colision con il piolo razzo
    public void ToccaPioloRazzo(Piolo piolo)
    {
        //Uso la coroutine
        StartCoroutine(ToccaPioloRazzoCoroutine(piolo));
    }

    /// <summary>
    /// Opening the rocket fire happens at once. The one-second wait after it has nothing following
    /// it.
    /// </summary>
    private IEnumerator ToccaPioloRazzoCoroutine(Piolo piolo)
    {
        //Aspetto la detonazione del razzo
        yield return new WaitForSeconds(piolo.moduloRazzo.delay);

        //Il razzo esplode e fa volare le mani
        piolo.RazzoEsplodi();
        Vola(Costanti.distanzaRazzo);
        manoInversa.Vola(Costanti.distanzaRazzo);
    }
    #endregion

    #region Colision col piolo incandescente
    public void ToccaPioloIncandescente(Piolo piolo)
    {
        //Dico a Foxy di bruciarsi
        manoGrafica.SetAnimatoreSprite(Mathf.FloorToInt((giocatore.posizioneAttuale.y / distanzaPioliY)), 2);

        //Faccio la chiamata al giocatore di morto tocco
        giocatore.Muori(TipoMorte.BruciaIncandescente);
    }
    #endregion

    #region Colision col piolo mobile

    public void ToccaPioloMobile(Piolo piolo)
    {
        //Mando una vibrazione della mano per far capire che c'è stato il tocco
        StartCoroutine(manoGrafica.CoroutineVibraMano());
    }
    #endregion

    #region Colisione con il piolo ghiacciato
    public void ToccaPioloGhiacciato(Piolo piolo)
    {
        //Uso la coroutine
        StartCoroutine(ToccaPioloGhiacciatoCoroutine(piolo));

        #region Animazioni

        //Dico a Foxy di ghiacciarsi
        manoGrafica.SetAnimatoreSprite(Mathf.FloorToInt((giocatore.posizioneAttuale.y / distanzaPioliY)), 5);

        #region Animazione della mano
        //Setto la velocità a 0
        giocatore.velocita = 0;
        #endregion

        #region Particle System

        //Setto la posizione aggiustata delle particlle
        Vector3 posizioneAggiustataParticelle = piolo.transform.position;

        //Setto la posizione delle particelle
        particellePreso.transform.position = posizioneAggiustataParticelle;

        //Setto l'onda del particle system
        particellePreso.GetComponentInChildren<LevaParticellaOnGhiaccio>().transform.localScale = new Vector3((tipoMano.IsDestra() ? 1 : -1), 1, 1);

        //Stop del particle system
        particellePreso.Stop();

        //Faccio partire il particle system di nuovo
        particellePreso.Play();
        #endregion
        #endregion
    }

    /// <summary>
    /// WaitForSeconds(0) still yields, so the death comes no earlier than the next frame. That lets
    /// the freeze animation and particles start first.
    /// </summary>
    private IEnumerator ToccaPioloGhiacciatoCoroutine(Piolo piolo)
    {
        //Aspetto il frame successivo
        yield return new WaitForSeconds(0);

        giocatore.canTap = true;

        //Faccio la chiamata al giocatore di morto tocco
        giocatore.Muori(TipoMorte.BruciaNormale);
    }
    #endregion
    #endregion

    #region Metodo per prendere il collider toccato
    /// <summary>
    /// Returns the first enabled finish collider, or null when all are off.
    /// </summary>
    private Collider PrendiColliderToccato()
    {
        //Per ogni collider
        foreach (var c in colliderAzioneFinita)
        {
            //Se è attivo
            if (c.enabled)
            {
                //Resituisci il collider
                return c;
            }
        }

        //Altrimenti Ritirna nulla
        return null;
    }
    #endregion

    #region Metodo dove svuotare i collider possibili
    private void SvuotaCollider()
    {
        //Per ogni collider
        foreach (var item in colliderAzioneFinita)
        {
            //Disabilito il collider
            item.enabled = false;
        }
    }
    #endregion

    #region Metodi delle collisioni
    /// <summary>
    /// Rung triggers are handled the same way whether or not the game is paused. This lets a hand
    /// that burned or got holed mid-action still register the rung.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        #region Se non sono in pausa
        //Se non sono in pausa
        if (giocatore.canTap)
        {
            #region Caso del piolo come piolo comune
            //Se il tag è quello del piolo
            if (other.tag == "Piolo")
            {
                //Gestisco il piolo toccato
                PioloToccato(other.GetComponent<Piolo>());
            }
            #endregion
        }
        #endregion

        #region Se è stata fatta un'azione non completamente perché bruciata o bucata e devo liberare il giocatore
        else
        {
            #region Caso del piolo come piolo comune
            //Se il tag è quello del piolo
            if (other.tag == "Piolo")
            {
                //Gestisco il piolo toccato
                PioloToccato(other.GetComponent<Piolo>());
            }
            #endregion
        }
        #endregion
    }

    public void PioloPreso(bool nonContareCombo = false, bool canTapAttivo = true)
    {
        //Riproduco il suono di presa del piolo
        Suono(impostazioniMano.suonoScendi);

        //Mando una vibrazione della mano per far capire che c'è stato il tocco
        StartCoroutine(manoGrafica.CoroutineVibraMano());

        //Riproduce il taptap finale della Foxy
        manoGrafica.PlayTapTapFinale();

        // Faccio partire il particle system
        particellePreso.Play();
    }

    public void PioloMancato()
    {
        //Mando una vibrazione della mano per far capire che c'è stato il tocco
        StartCoroutine(manoGrafica.CoroutineVibraMano());

        // Faccio partire il particle system
        particelleMancato.Play();
    }

    
    #region Caso in cui fa la toccata
    /// <summary>
    /// The rope end is set to the rung's x offset from this hand, with y and z at 0.
    /// </summary>
    private void PioloToccato(Piolo piolo)
    {
        //Setto il piolo corrente a quello preso
        pioloCorrente = piolo;

        //Setto le impostazioni quando ho preso il piolo
        SetImpostazioniAPiolo(pioloCorrente);
    }

    /// <summary>
    /// Ogni tipo di piolo toccato ha la sua reazione della mano.
    /// </summary>
    private void SetImpostazioniAPiolo(Piolo piolo)
    {
        switch (piolo.dati.tipo)
        {
            case TipoPiolo.Elettrico: ToccaPioloElettrico(piolo); break;
            case TipoPiolo.Magnetico: ToccaPioloMagnetico(piolo); break;
            case TipoPiolo.Spinato: ToccaPioloSpinato(piolo); break;
            case TipoPiolo.Salterino: ToccaPioloSalterino(piolo); break;
            case TipoPiolo.Invertito: ToccaPioloInvertito(piolo); break;
            case TipoPiolo.Teletrasporto: ToccaPioloTeletrasporto(piolo); break;
            case TipoPiolo.Spezzato: ToccaPioloSpezzato(piolo); break;
            case TipoPiolo.Razzo: ToccaPioloRazzo(piolo); break;
            case TipoPiolo.Incandescente: ToccaPioloIncandescente(piolo); break;
            case TipoPiolo.Mobile: ToccaPioloMobile(piolo); break;
            case TipoPiolo.Ghiacciato: ToccaPioloGhiacciato(piolo); break;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        //Il piolo che la mano lascia (anche se ne ha già preso un altro nello stesso frame)
        if (other.tag == "Piolo")
            other.GetComponent<Piolo>().Lasciato(this);

        //Se la mano lascia il suo piolo corrente
        if (pioloCorrente != null && other.gameObject == pioloCorrente.gameObject)
        {
            PioloLasciato();
        }
    }

    /// <summary>
    /// Centra il corpo del personaggio tra le due mani, poi fa la chiamata data.
    /// </summary>
    private void CentraMani(Action chiamata = null)
    {
        giocatore.centro.position = (myTransform.position + manoInversa.myTransform.position) / 2f;

        chiamata?.Invoke();
    }
    #endregion

    #region Caso in cui perma il piolo
    private void PioloLasciato()
    {
        //Setto il piolo corrente a nullo
        pioloCorrente = null;
    }
    #endregion

    #endregion

    #region Disegnare le linee per il visualizzare delle distanze

    private void OnDrawGizmos()
    {
    }
    #endregion

    #region Metodo per trovare a che piolo sono più vicino (ritorna la coordinata)

    /// <summary>
    /// Metodo per trovare a che piolo sono più vicino. Ritorna la coordinata del piolo
    /// </summary>
    /// <returns></returns>
    public float CoordinataPioloPiuVicino(TipoSnap tipoSnap= TipoSnap.Snap)
    {
        #region Faccio iterare sulla coordinata dei pioli

        //Soglia della distanza coordinata min
        float distanzaCoordinataMin = Mathf.Abs(pioloCorrente.transform.position.y - myTransform.position.y);

        //Coordinata focale da usare per il controllo
        float pioloFocale = pioloCorrente.transform.position.y;

        //Setto un valore di supporto
        float pioloSupporto;

        //Ed una mano di supporto
        Mano manoSupporto;

        #region Controllo del piolo corrente
        //Se devo fare lo snap
        if (tipoSnap == TipoSnap.Snap)
        {
            //Controllo quale richiesta decretare
            switch (tipoMano)
            {
                //Se è destra non faccio niente
                case TipoMano.Destra:

                    break;

                //Se è sinistra sottraggo la distanza piolo destra
                case TipoMano.Sinistra:
                    // With Snap, the left hand starts its search one rung lower. The Snap block after the loop adds
                    // that rung back, so both hands report on the same rung grid.
                    pioloFocale -= distanzaPioliY;
                    break;
            }
        }
        #endregion

        //Eseguo un'iterazione a quattro con i pioli vicini
        for(int i = 0; i < 4; ++i)
        {
            //Capisco quale mano è focale
            switch (i)
            {
                case 0:
                    // On the first pass the candidates are built with the opposite hand's type,
                    // which mirrors the offset. Passes 1 to 3 all use this hand's type, so they
                    // give the same three candidates again and can never beat a distance already
                    // found, because the test is strict.
                    manoSupporto = Inversa();
                    break;

                default:
                    manoSupporto = this;
                    break;
            }

            //Tramite pioloSopporto vado a prendere la, quella sopra e quella sotto
            for (int k = -1; k <= 1; ++k)
            {

                //Controllo come costruire il piolo di supporto
                switch (manoSupporto.tipoMano)
                {
                    //Se è destra, abbraccio a sinistra
                    case TipoMano.Destra:
                        // Right-hand layout: the candidates are one, two and zero rungs below the
                        // focal rung (k = -1, 0, +1). For example, with focal y 10 and spacing 1
                        // the candidates are 8, 9 and 10.
                        pioloSupporto = (pioloFocale - distanzaPioliY) + (k * distanzaPioliY);
                        break;

                    //Se è sinistra, abbraccio a destra
                    case TipoMano.Sinistra:
                        // Left-hand layout: the candidates are zero, one and two rungs above the
                        // focal rung. For example, with focal y 10 and spacing 1 they are 10, 11
                        // and 12.
                        pioloSupporto = (pioloFocale + distanzaPioliY) + (k * distanzaPioliY);
                        break;

                    default:
                        // Only reached if tipoMano is neither Destra nor Sinistra. The candidates
                        // are then centred on the focal rung itself.
                        pioloSupporto = pioloFocale + (k * distanzaPioliY);
                        break;
                }

                //Calcolo la distanza attuale tra la presunta manoCorrente (quest'altro pioloSupporto) e la mano a che sta
                float distanzaCoordinata = Mathf.Abs(pioloSupporto - myTransform.position.y);

                //Se la distanza è inferiore alla distanza minima
                if (distanzaCoordinata < distanzaCoordinataMin)
                {
                    //Setto a focale piolo supporto
                    pioloFocale = pioloSupporto;

                    //Aggiorno la distanza minima
                    distanzaCoordinataMin = distanzaCoordinata;
                }
            }

        }

        #region Controllo del piolo corrente
        //Se devo fare lo snap
        if (tipoSnap == TipoSnap.Snap)
        {
            //Controllo quale richiesta decretare
            switch (tipoMano)
            {
                //Se è destra non faccio niente
                case TipoMano.Destra:

                    break;

                //Se è sinistra aggiungo la distanza piolo destra
                case TipoMano.Sinistra:
                    // Undoes the shift made before the loop. Without it, a snapped left hand would
                    // report a height one spacing too low.
                    pioloFocale += distanzaPioliY;
                    break;
            }
        }
        #endregion

        #endregion

        #region Ritorno la coordinata del piolo
        return pioloFocale;
        #endregion
    }
    #endregion

    #region Metodo per capire se questa mano è quella più in alto

    /// <summary>
    /// Metodo per Capire se questa mano è quella più in alto, viene preferita la destra se le coordinate sono uguali
    /// </summary>
    /// <returns></returns>
    public bool IsManoPiuInAlto()
    {
        #region Resituisci la mano più in alto

        //Se la mano inversa è più in alto od uguale
        if (manoInversa.myTransform.position.y >= myTransform.position.y)
        {
            //Controllo il tipo di questa mano
            switch (tipoMano)
            {
                //Se questa mano è destra
                case TipoMano.Destra:

                    //Ha la priorità sulla mano a sinistra solo a coordinate uguali: se l'altra è più in alto, questa non lo è
                    return Mathf.Approximately(manoInversa.myTransform.position.y, myTransform.position.y);
            }
        }

        //Se la mano inversa è più in basso
        else
        {
            // The other hand is strictly lower, so this hand is the higher one whatever its side.
            return true;
        }
        #endregion

        return false;
    }
    #endregion

    #region Metodo per capire se questa mano è quella più in basso

    /// <summary>
    /// Metodo per Capire se questa mano è quella più in basso, viene preferita la sinistra se le coordinate sono uguali
    /// </summary>
    /// <returns></returns>
    public bool IsManoPiuInBasso()
    {
        #region Resituisci la mano più in basso

        //Se la mano inversa è più in basso od uguale
        if (manoInversa.myTransform.position.y <= myTransform.position.y)
        {
            //Controllo il tipo di questa mano
            switch (tipoMano)
            {
                //Se questa mano è sinistra
                case TipoMano.Sinistra:

                    //Ha la priorità sulla mano a destra solo a coordinate uguali: se l'altra è più in basso, questa non lo è
                    return Mathf.Approximately(manoInversa.myTransform.position.y, myTransform.position.y);
            }
        }

        //Se la mano inversa è più in alto
        else
        {
            // The other hand is strictly higher, so this hand is the lower one.
            return true;
        }
        #endregion

        //Default ritorno falso
        return false;
    }
    #endregion

    #region Metodo per capire se la mano è sopra un piolo che imposta la salita di una sola mano e discesa dell'altra

    /// <summary>
    /// Metodo per capire se questa mano è su determinati piolo che blocca la possibilità di swappare le mani
    /// </summary>
    /// <returns></returns>
    public bool IsOnPioloVietatoScambiareMani()
    {
        #region Restituisci se il piolo attuale della mano è nullo
        // A hand with no rung never blocks swapping hands.
        if (pioloCorrente == null)
            return false;
        #endregion

        #region Restituisci se il piolo attuale della mano ha il tipo che blocchi la salita di una mano e la conseguente discesa dell'altra
        // Electric, incandescent and frozen rungs block swapping hands. A jump that ends without a
        // rung does not drop the hand while such a rung is current.
        return pioloCorrente.dati.tipo == TipoPiolo.Elettrico || pioloCorrente.dati.tipo == TipoPiolo.Incandescente || pioloCorrente.dati.tipo == TipoPiolo.Ghiacciato;
        #endregion
    }
    #endregion
}

#region Classe per le impostazioni delle mani configurabile nell'inspector
/// <summary>
/// Per-hand timings, sounds and burn threshold. The speed modifier is mirrored into the global
/// settings and saved.
/// </summary>
[Serializable]
public class ImpostazioniMano
{
    #region Moltiplicatore di velocità delle mani
    //Modificatore della velocità delle mani
    [SerializeField]
    [RangeStackable("VelocitaMano")]
    [OnValueChanged("AggiornaVelocita")]
    private float modificatoreVelocita = 1;
    #endregion

    #region Chiamata al metodo di AggiornaVelocita per aggiornare i valori grafici
    //Metodo per aggiornare le velocita
    public void AggiornaVelocita()
    {
        //Controllo il gestore dei settaggi
        GestoreSettaggi.instance.impostazioniMano.verySlow = (modificatoreVelocita == 0.25f);

        GestoreSettaggi.instance.impostazioniMano.slow = (modificatoreVelocita == 0.5f);

        GestoreSettaggi.instance.impostazioniMano.normal = (modificatoreVelocita == 1);

        GestoreSettaggi.instance.impostazioniMano.fast = (modificatoreVelocita == 1.5f);

        GestoreSettaggi.instance.impostazioniMano.veryfast = (modificatoreVelocita == 2);

        //Salvo i dati
        GestoreSettaggi.instance.SalvaDatiOnFile();
    }
    #endregion

    #region Metodi per mutare e ritornare il modificatore di velocità
    public void SetModificatoreVelocita(float modificatore)
    {
        // The input is a percentage. For example, 150 becomes 1.5, which sets fast. 25, 50, 100
        // and 200 are also exact.
        modificatoreVelocita = modificatore / 100;

        AggiornaVelocita();
    }

    public float GetModificatoreVelocita()
    {
        // Gives back the percentage, so 1.5 returns 150.
        return (modificatoreVelocita * 100f);
    }
    #endregion

    #region Settaggi per la salita

    //Variabile della velocità della salita della mano
    [Header("SALITA")]
    public float velocitaSalita = 0.7f;

    //Limiti per la velocita di salita
    public Vector2 velocitaSalitaLimiti;
    #endregion

    #region Settaggi per la discesa

    //Variabile della velocità della discesa della mano
    public float velocitaDiscesa = 0.7f;

    //Limiti per la velocita di discesa
    public Vector2 velocitaDiscesaLimiti;
    #endregion

    #region Settaggi per il salto

    //Variabile della velocità del salto della mano
    public float velocitaSalto = 0.8f;

    //Limiti per la velocita di salto
    public Vector2 velocitaSaltoLimiti;
    #endregion

    #region Settaggi per l'appendersi

    //Variabile della velocità dell'appendimento ad un piolo della mano
    public float velocitaAppenditi = 0.3f;

    //Limiti per la velocita di appendimento
    public Vector2 velocitaAppenditiLimiti;
    #endregion

    #region Settaggi per lo shimmy

    //Variabile della velocità dallo shimmy ed eseguimento di azione dalla mano
    public float velocitaShimmy = 0.2f;

    //Limiti per la velocita dello shimmy
    public Vector2 velocitaShimmyLimiti;
    #endregion

    #region Settaggi per la morte

    //Variabile della velocità morì ed eseguimento di azione dalla mano
    public float velocitaMorte = 0.2f;

    //Limiti per la velocita della morte
    public Vector2 velocitaMorteLimiti;
    #endregion

    #region Settaggi per la rinascita

    //Variabile della rinascita ed eseguimento di azione dalla mano
    public float velocitaRinascita = 0.2f;

    //Limiti per la velocita della rinascita
    public Vector2 velocitaRinascitaLimiti;
    #endregion

    #region Settaggi per il volo

    //Variabile del volo ed eseguimento di azione dalla mano
    public float velocitaVolo = 0.2f;

    //Limiti per la velocita del volo
    public Vector2 velocitaVoloLimiti;
    #endregion

    #region Settaggi per il teletrasporto

    //Variabile del teletrasporto ed eseguimento di azione dalla mano
    public float velocitaTeletrasporto = 0.2f;
    #endregion

    #region Curve di animazione per gestire l'easing di tutte le azioni

    public AnimationCurve curvaAnimazioneSalita;
    public AnimationCurve curvaAnimazioneDiscesa;
    public AnimationCurve curvaAnimazioneSalto;
    public AnimationCurve curvaAnimazioneShimmy;
    public AnimationCurve curvaAnimazioneMorte;
    public AnimationCurve curvaAnimazioneRinascita;
    public AnimationCurve curvaAnimazioneVolo;
    public AnimationCurve curvaAnimazioneTeletrasporto;
    public AnimationCurve curvaAnimazioneScalaTeletrasporto;
    #endregion

    #region Settaggi di suoni delle mani

    //AudioClip per i suoni delle mani
    public AudioClip suonoSali;
    public AudioClip suonoSalta;
    public AudioClip suonoScendi, suonoAppendi, suonoScambiaMani, suonoVolo;
    #endregion

    #region Settaggi per la gestione del brucia e buca
    /// <summary>
    /// The seconds a hand can stay on a rung before it starts to burn. The check in Update uses
    /// &gt;=.
    /// </summary>
    [Tooltip("Soglia RAGGIUNTA la quale brucia")]
    [Header("Impostazioni bruciatura")]
    public float sogliaBruciato = 2f;
    #endregion
}
#endregion

#region Metodi con gli extension method per la mano
public static class ExtensionMethodMano
{
    #region Extension method per capire se una mano è destra o sinistra
    /// <summary>
    /// Only Destra is true. Any other value, including Sinistra, is false.
    /// </summary>
    public static bool IsDestra(this TipoMano tipo)
    {
        switch (tipo)
        {
            case TipoMano.Destra:
                return true;
        }

        return false;
    }

    /// <summary>
    /// Only Sinistra is true.
    /// </summary>
    public static bool IsSinsitra(this TipoMano tipo)
    {
        switch (tipo)
        {
            case TipoMano.Sinistra:
                return true;
        }

        return false;
    }
    #endregion
}
#endregion
