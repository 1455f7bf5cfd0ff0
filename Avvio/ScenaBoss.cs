using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using static Avvio.Scena;

namespace Avvio
{
    /// <summary>
    /// The boss of a boss level, built in the level scene as its scene file would build it: the Boss with
    /// its two ManoBoss hands (each with its meteor pool and wrist watch) facing the player, the boss
    /// tutorials, and the rocket launchers on the player's wrist watches with their missile pools.
    /// Everything is built inactive; ScenaLivello wakes the returned root in the scene's order.
    /// </summary>
    public static class ScenaBoss
    {
        public static GameObject Costruisci(ControllerLivello controllerLivello, Transform canvas)
        {
            Livello livello = controllerLivello.livello;
            Giocatore giocatore = controllerLivello.giocatore;
            GameObject radice = Nuovo("ScenaBoss", null);

            // The player's launchers: one on the wrist watch of each hand, fed by a missile pool per side.
            ManoGrafica graficaMano = giocatore.prefabMano.GetComponent<Mano>().manoGrafica;
            graficaMano.orologio = Orologio(graficaMano.transform);
            AttivaFigli(graficaMano.orologio.gameObject);
            graficaMano.orologio.orologio.SetActive(false);
            ControllerLanciaRazzi controllerLanciaRazzi = giocatore.controllerLanciaRazzi;
            controllerLanciaRazzi.poolMissiliDestra = Pool("PoolMissiliDestra", radice.transform, PrefabMissile(), 8);
            controllerLanciaRazzi.poolMissiliSinistra = Pool("PoolMissiliSinistra", radice.transform, PrefabMissile(), 8);
            controllerLanciaRazzi.particellaEsplosione = Particelle("EsplosioneLanciaRazzi", controllerLanciaRazzi.transform);

            Boss boss = Nuovo("Boss", radice.transform, typeof(Boss)).GetComponent<Boss>();
            boss.CPU = true;
            boss.skin = livello.variabili.skinBossDestra;
            boss.difficolta = Mathf.InverseLerp(1f, 4000f, livello.variabili.difficoltaBoss);
            boss.parametriDifficolta = new ParametriDifficoltaBoss
            {
                limitiIntervalloSpariConsecutivi = new Vector2(0.6f, 0.25f),
                limitiVitaMano = new Vector2Int(3, 8),
                limitiIntervalloTraAzioni = new Vector2(2f, 0.8f)
            };

            // The hands stand to either side in the plane of the ladder, where the player's side shots aim: in
            // the middle of each half of the camera's view.
            float altezza = giocatore.controllerCamera.transform.position.y;
            float lato = -giocatore.controllerCamera.transform.position.z * Mathf.Tan(giocatore.controllerCamera.telecamera.fieldOfView / 2f * Mathf.Deg2Rad) * Screen.width / Screen.height / 2f;
            boss.spawnDestra = Nuovo("SpawnDestra", boss.transform).transform;
            boss.spawnDestra.position = new Vector3(lato, altezza, 0f);
            boss.spawnSinistra = Nuovo("SpawnSinistra", boss.transform).transform;
            boss.spawnSinistra.position = new Vector3(-lato, altezza, 0f);
            GameObject prefabMeteora = PrefabMeteora();
            boss.manoDestra = ManoBoss("ManoBossDestra", boss.transform, prefabMeteora, TipoMano.Destra);
            boss.manoSinistra = ManoBoss("ManoBossSinistra", boss.transform, prefabMeteora, TipoMano.Sinistra);

            boss.tutorial = Tutorial(canvas, controllerLivello);
            boss.tutorialBreakEnergySphere = Resources.Load<DatiTutorial>("Tutorial/TutorialBossRompiSfera");
            boss.tutorialDontTap = Resources.Load<DatiTutorial>("Tutorial/TutorialBossNonToccare");
            return radice;
        }

        /// <summary>Wakes the boss as a loaded scene does; the watch dials stay hidden until a watch is started.</summary>
        public static void Sveglia(GameObject radice)
        {
            foreach (Transform t in radice.GetComponentsInChildren<Transform>(true)) t.gameObject.SetActive(true);
            foreach (OrologioDaPolso orologio in radice.GetComponentsInChildren<OrologioDaPolso>(true)) orologio.orologio.SetActive(false);
        }

        /// <summary>
        /// A boss hand: the graphics with the skin hand and the wrist stopwatch, a box the player's shots hit,
        /// the meteor pool (filled by the hand at Inizializza), the spawn and hit points, particles and sounds.
        /// </summary>
        static ManoBoss ManoBoss(string nome, Transform padre, GameObject prefabMeteora, TipoMano tipo)
        {
            ManoBoss mano = Nuovo(nome, padre, typeof(ManoBoss), typeof(BoxCollider)).GetComponent<ManoBoss>();
            mano.GetComponent<BoxCollider>().size = new Vector3(6f, 6f, 2f);
            ManoGrafica grafica = Nuovo("Grafica", mano.transform, typeof(ManoGrafica), typeof(Animator)).GetComponent<ManoGrafica>();
            grafica.tipo = tipo;
            grafica.animator = grafica.GetComponent<Animator>();
            grafica.materialeBruciato = Resources.Load<Material>("ManoBruciata");
            grafica.materialeOscurato = Resources.Load<Material>("ManoOscurata");
            grafica.materialeDannoIstantaneo = Resources.Load<Material>("ManoDanno");
            grafica.particelleRage = Particelle("ParticelleRage", grafica.transform);
            grafica.particelleRageEsplosione = Particelle("ParticelleRageEsplosione", grafica.transform);
            grafica.manoBaseDaDuplicare = ScenaLivello.PrefabManoBase("ManoBossBase");
            grafica.orologio = Orologio(grafica.transform);

            mano.manoGrafica = grafica;
            mano.poolProiettili = Pool("PoolMeteore", mano.transform, prefabMeteora, 3);
            mano.posizioneSpawnProiettile = Nuovo("SpawnProiettile", mano.transform).transform;
            mano.posizioneColpitoDaMissile = Nuovo("PuntoColpito", mano.transform).transform;
            mano.particellaSparo = Particelle("ParticellaSparo", mano.transform);
            mano.particellaTappa = Particelle("ParticellaTappa", mano.transform);
            mano.suonoSparo = Resources.Load<AudioClip>("Boss/Sparo");
            mano.suonoColpita = Resources.Load<AudioClip>("Boss/Colpita");
            mano.suonoSnap = Resources.Load<AudioClip>("Boss/Snap");
            mano.suonoTappo = Resources.Load<AudioClip>("Boss/Tappo");
            mano.suonoMorte = Resources.Load<AudioClip>("Boss/Morte");
            return mano;
        }

        /// <summary>
        /// The wrist watch: the dial with the seconds, the fuse, the explosives and their dynamite, and the
        /// rocket launcher beside the dial with its cap, cannon and the handles of the missiles' curve.
        /// </summary>
        static OrologioDaPolso Orologio(Transform padre)
        {
            OrologioDaPolso orologio = Nuovo("OrologioDaPolso", padre, typeof(OrologioDaPolso)).GetComponent<OrologioDaPolso>();
            orologio.orologio = Nuovo("Orologio", orologio.transform);
            orologio.scrittaSecondi = Nuovo("Secondi", orologio.orologio.transform, typeof(TextMeshPro)).GetComponent<TMP_Text>();
            orologio.miccia = Nuovo("Miccia", orologio.transform, typeof(AudioSource)).GetComponent<AudioSource>();
            orologio.miccia.clip = Resources.Load<AudioClip>("Orologio/Miccia");
            orologio.esplosiviOrologio = Nuovo("Esplosivi", orologio.orologio.transform);
            orologio.dinamiteDestra = Nuovo("DinamiteDestra", orologio.esplosiviOrologio.transform, typeof(SquashStretch)).GetComponent<SquashStretch>();
            orologio.dinamiteSinistra = Nuovo("DinamiteSinistra", orologio.esplosiviOrologio.transform, typeof(SquashStretch)).GetComponent<SquashStretch>();

            LanciaRazzi lanciaRazzi = Nuovo("LanciaRazzi", orologio.transform, typeof(LanciaRazzi)).GetComponent<LanciaRazzi>();
            lanciaRazzi.cannone = Nuovo("Cannone", lanciaRazzi.transform, typeof(MeshRenderer), typeof(SquashStretch)).transform;
            lanciaRazzi.meshCannone = lanciaRazzi.cannone.GetComponent<MeshRenderer>();
            lanciaRazzi.meshCannone.material = Resources.Load<Material>("Cannone");
            lanciaRazzi.squashStretchCannone = lanciaRazzi.cannone.GetComponent<SquashStretch>();
            lanciaRazzi.tappo = Nuovo("Tappo", lanciaRazzi.transform, typeof(Transizione)).GetComponent<Transizione>();
            lanciaRazzi.particelleTappo = Particelle("ParticelleTappo", lanciaRazzi.transform);
            lanciaRazzi.particelleTappoScomparso = Particelle("ParticelleTappoScomparso", lanciaRazzi.transform);
            lanciaRazzi.particellaEsplosione = Particelle("ParticellaEsplosione", orologio.transform);
            lanciaRazzi.particelleFumoRicarica = Particelle("FumoRicarica", lanciaRazzi.transform);
            lanciaRazzi.suonoAllarme = Nuovo("Allarme", lanciaRazzi.transform, typeof(AudioSource)).GetComponent<AudioSource>();
            lanciaRazzi.suonoEsplosione = Resources.Load<AudioClip>("LanciaRazzi/Esplosione");
            lanciaRazzi.suonoStappo = Resources.Load<AudioClip>("LanciaRazzi/Stappo");
            lanciaRazzi.suonoScarico = Resources.Load<AudioClip>("LanciaRazzi/Scarico");
            lanciaRazzi.suonoCaricaIngorgo = Resources.Load<AudioClip>("LanciaRazzi/CaricaIngorgo");
            lanciaRazzi.puntoInizialeTraiettoria = Nuovo("Partenza", lanciaRazzi.transform).transform;
            lanciaRazzi.manigliaInizialeTraiettoria = Nuovo("Uscita", lanciaRazzi.transform).transform;
            lanciaRazzi.manigliaInizialeTraiettoria.localPosition = new Vector3(0f, 2f, 0f);
            lanciaRazzi.manigliaFinaleTraiettoria = Nuovo("Arrivo", lanciaRazzi.transform).transform;
            lanciaRazzi.manigliaFinaleTraiettoria.localPosition = new Vector3(0f, 6f, 0f);
            lanciaRazzi.manigliaFinaleTraiettoriaSottacqua = Nuovo("ArrivoSottacqua", lanciaRazzi.transform).transform;
            lanciaRazzi.manigliaFinaleTraiettoriaSottacqua.localPosition = new Vector3(0f, 4f, 0f);
            orologio.lanciaRazzi = lanciaRazzi;
            return orologio;
        }

        /// <summary>The missile: a straight speed curve, the flames, the smoke, the explosion and the fade after it.</summary>
        static GameObject PrefabMissile()
        {
            GameObject prefab = Motore.NuovoPrefab("Missile");
            Missile missile = prefab.AddComponent<Missile>();
            missile.curvaAnimazioneTraiettoria = AnimationCurve.Linear(0, 10, 1, 10);
            missile.tempoPrimaDiAccendereFumo = 0.2f;
            missile.fumo = Particelle("Fumo", prefab.transform);
            missile.particelleFiamme = Particelle("Fiamme", prefab.transform);
            missile.particelleEsplosione = Particelle("Esplosione", prefab.transform);
            missile.transizione = Nuovo("Transizione", prefab.transform, typeof(Transizione)).GetComponent<Transizione>();
            AttivaFigli(prefab);
            missile.transizione.gameObject.SetActive(false);
            return prefab;
        }

        /// <summary>The meteor: a sphere the player's missiles hit, its body, trail, explosion and sound.</summary>
        static GameObject PrefabMeteora()
        {
            GameObject prefab = Motore.NuovoPrefab("Meteora");
            ProiettileBoss meteora = prefab.AddComponent<ProiettileBoss>();
            prefab.AddComponent<SphereCollider>().radius = 2f;
            meteora.curvaAnimazioneTragitto = AnimationCurve.Linear(0, 0, 1, 1);
            meteora.particelleEsplosione = Particelle("Esplosione", prefab.transform);
            meteora.particelleScia = Particelle("ParticelleScia", prefab.transform);
            meteora.scia = Nuovo("Scia", prefab.transform, typeof(TrailRenderer)).GetComponent<TrailRenderer>();
            meteora.corpoMeteora = Nuovo("Corpo", prefab.transform, typeof(Transizione)).GetComponent<Transizione>();
            meteora.suonoEsplosione = Nuovo("SuonoEsplosione", prefab.transform, typeof(AudioSource)).GetComponent<AudioSource>();
            meteora.suonoEsplosione.clip = Resources.Load<AudioClip>("Boss/EsplosioneMeteora");
            AttivaFigli(prefab);
            return prefab;
        }

        /// <summary>The tutorial panel: text, finger animation, the group that hides it, the skip button and its transition.</summary>
        static Tutorial Tutorial(Transform canvas, ControllerLivello controllerLivello)
        {
            Tutorial tutorial = Nuovo("TutorialBoss", canvas, typeof(RectTransform), typeof(CanvasGroup), typeof(Animator), typeof(Tutorial)).GetComponent<Tutorial>();
            tutorial.controllerLivello = controllerLivello;
            tutorial.scritta = Nuovo("Scritta", tutorial.transform, typeof(RectTransform), typeof(TextMeshProUGUI)).GetComponent<TMP_Text>();
            tutorial.animazione = tutorial.GetComponent<Animator>();
            tutorial.canvasGroup = tutorial.GetComponent<CanvasGroup>();
            tutorial.transizione = Nuovo("Pannello", tutorial.transform, typeof(RectTransform), typeof(Transizione)).GetComponent<Transizione>();
            tutorial.bottoneSkipTutorial = Nuovo("BottoneSkip", tutorial.transform, typeof(RectTransform), typeof(Button)).GetComponent<Button>();
            return tutorial;
        }

        static PoolSystem Pool(string nome, Transform padre, GameObject prefab, int numero)
        {
            PoolSystem pool = Nuovo(nome, padre, typeof(PoolSystem)).GetComponent<PoolSystem>();
            pool.prefab = prefab;
            pool.numeroOggetti = numero;
            pool.disattivaOggettiPool = true;
            pool.container = pool.transform;
            pool.onStart = false;
            return pool;
        }

        /// <summary>A new object under padre, inactive until its scene is woken.</summary>

        /// <summary>The children of a prefab are active in it.</summary>
    }
}
