/*
 * Drives the rocket launcher and its missiles through the test engine's simulated frames, and
 * builds every object by hand. CreaLanciaRazzi wires up the launcher's cannon, cap, particles,
 * alarm and trajectory points. It then steps one frame and calls Inizializza with the missiles
 * passed in. The local Bersaglio target counts its hits, so a test can check that a missile struck
 * exactly once. Each test then advances Motore time and checks what the launch, heat, cap and
 * missile pool do.
 */
using UnityEngine;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>
    /// The rocket launcher on a hand: heat, overheat and cooling, the cap, and the missile it launches at a target.
    /// </summary>
    public class LanciaRazziTest : TestMotore
    {
        /// <summary>
        /// A minimal target for the missile interface: it exposes its own transform, keeps the two
        /// properties the launcher sets when it locks on, and increments colpi on every hit so that
        /// a double hit shows up.
        /// </summary>
        class Bersaglio : MonoBehaviour, IBersaglioPerMissile
        {
            public Transform PrendiTransform => transform;
            public bool Bersagliato { get; set; }
            public Missile MissileCheMiBersaglia { get; set; }
            public int colpi;
            public void ColpitoDalMissile(Missile missile) { colpi++; }
        }

        static Transform Punto(string nome, Vector3 posizione, Transform genitore)
        {
            Transform punto = new GameObject(nome).transform;
            punto.SetParent(genitore, false);
            punto.position = posizione;
            return punto;
        }

        static ParticleSystem Particelle(string nome, Transform genitore)
        {
            GameObject oggetto = new GameObject(nome);
            oggetto.transform.SetParent(genitore, false);
            return oggetto.AddComponent<ParticleSystem>();
        }

        static Missile CreaMissile()
        {
            GameObject oggetto = new GameObject("Missile");
            Missile missile = oggetto.AddComponent<Missile>();
            // The curve runs from (0,10) to (1,10), so it returns 10 at every point of the
            // trajectory.
            missile.curvaAnimazioneTraiettoria = AnimationCurve.Linear(0, 10, 1, 10);
            missile.fumo = Particelle("Fumo", oggetto.transform);
            missile.particelleFiamme = Particelle("Fiamme", oggetto.transform);
            missile.particelleEsplosione = Particelle("Esplosione", oggetto.transform);
            GameObject transizione = new GameObject("Transizione");
            // The transition starts inactive; the first test later expects it to be active once
            // the missile has exploded.
            transizione.SetActive(false);
            missile.transizione = transizione.AddComponent<Transizione>();
            return missile;
        }

        static LanciaRazzi CreaLanciaRazzi(params Missile[] missili)
        {
            GameObject oggetto = new GameObject("LanciaRazzi");
            LanciaRazzi lanciaRazzi = oggetto.AddComponent<LanciaRazzi>();
            lanciaRazzi.cannone = Punto("Cannone", Vector3.zero, oggetto.transform);
            lanciaRazzi.meshCannone = lanciaRazzi.cannone.gameObject.AddComponent<MeshRenderer>();
            // A material with no shader still holds a colour, which is what the heat test compares
            // with coloreNormale and coloreSurriscaldato.
            lanciaRazzi.meshCannone.sharedMaterial = new Material((Shader)null);
            lanciaRazzi.squashStretchCannone = lanciaRazzi.cannone.gameObject.AddComponent<SquashStretch>();
            lanciaRazzi.tappo = new GameObject("Tappo").AddComponent<Transizione>();
            lanciaRazzi.particelleTappo = Particelle("PTappo", oggetto.transform);
            lanciaRazzi.particelleTappoScomparso = Particelle("PScomparso", oggetto.transform);
            lanciaRazzi.suonoAllarme = oggetto.AddComponent<AudioSource>();
            // The start is at the origin and the handles are at heights 1 and 2, so the trajectory
            // points straight up Y. The underwater end handle matches the normal one because the
            // launcher is set up in the sky.
            lanciaRazzi.puntoInizialeTraiettoria = Punto("Partenza", Vector3.zero, oggetto.transform);
            lanciaRazzi.manigliaInizialeTraiettoria = Punto("Uscita", new Vector3(0, 1, 0), oggetto.transform);
            lanciaRazzi.manigliaFinaleTraiettoria = Punto("Arrivo", new Vector3(0, 2, 0), oggetto.transform);
            lanciaRazzi.manigliaFinaleTraiettoriaSottacqua = Punto("ArrivoSottacqua", new Vector3(0, 2, 0), oggetto.transform);
            // Steps one frame so the newly added components have started before Inizializza is
            // called.
            Motore.Passo();
            // Inizializza gets null as its first argument, the sky setting, and the missiles the
            // launcher may use.
            lanciaRazzi.Inizializza(null, Ambientazione.Cielo, missili);
            return lanciaRazzi;
        }

        [Fact]
        public void IlMissileLanciatoVolaSulBersaglioEdEsplode()
        {
            Missile missile = CreaMissile();
            LanciaRazzi lanciaRazzi = CreaLanciaRazzi(missile);
            Bersaglio bersaglio = new GameObject("Bersaglio").AddComponent<Bersaglio>();
            bersaglio.transform.position = new Vector3(4.75f, 15.35f, 0);

            Assert.True(lanciaRazzi.Lancia(bersaglio));
            Assert.True(missile.attivo);
            Assert.True(bersaglio.Bersagliato);
            Assert.Same(missile, bersaglio.MissileCheMiBersaglia);

            // Runs at most 30 steps of 0.2 s each (6 s in all) and stops as soon as the missile
            // reports its hit.
            for (int f = 0; f < 30 && !missile.colpoEffettuato; f++) Motore.Esegui(0.2f);
            Assert.True(missile.colpoEffettuato);
            Assert.Equal(1, bersaglio.colpi);
            // The explosion must happen within one unit of the target.
            Assert.True(Vector3.Distance(missile.transform.position, bersaglio.transform.position) <= 1f);
            // One more second for the explosion to bring up the missile's transition.
            Motore.Esegui(1f);
            Assert.True(missile.transizione.gameObject.activeSelf);
            // Once the explosion is over the missile is free and back in its pool (inactive).
            Assert.True(Motore.EseguiFinche(() => !missile.attivo, 6f));
            Assert.False(missile.gameObject.activeSelf);
            // Motore.Errori counts the errors logged during the run, and none are allowed.
            Assert.Equal(0, Motore.Errori);
        }

        [Fact]
        public void OgniColpoScaldaIlCannoneCheSiSurriscaldaRifiutaESiRaffredda()
        {
            // Six missiles, so a shot is never refused for lack of a missile before the cannon
            // overheats.
            Missile[] missili = { CreaMissile(), CreaMissile(), CreaMissile(), CreaMissile(), CreaMissile(), CreaMissile() };
            LanciaRazzi lanciaRazzi = CreaLanciaRazzi(missili);
            Bersaglio bersaglio = new GameObject("Bersaglio").AddComponent<Bersaglio>();
            bersaglio.transform.position = new Vector3(0, 50, 0);

            Assert.True(lanciaRazzi.Lancia(bersaglio));
            // Still loading: a second shot is refused until tempoCaricamento has passed.
            Assert.False(lanciaRazzi.Lancia(bersaglio));
            // A shot adds 0.2 heat; the lower bound allows for a little cooling within the same
            // frame.
            Assert.InRange(lanciaRazzi.riscaldamento, 0.19f, 0.2f);
            // The heat rises 0.2 a shot and cools a little between shots: the fifth or sixth shot overheats.
            int colpi = 1;
            // Each wait of tempoCaricamento plus 0.05 s clears the loading. The limit of 6 ends
            // the loop even if the cannon never overheats, and the assertions below then fail.
            while (!lanciaRazzi.isSurriscaldato && colpi < 6)
            {
                Motore.Esegui(lanciaRazzi.tempoCaricamento + 0.05f);
                Assert.True(lanciaRazzi.Lancia(bersaglio));
                colpi++;
            }
            // Five shots with no cooling would add exactly 1.0; the cooling between shots can push
            // overheating to the sixth shot.
            Assert.InRange(colpi, 5, 6);
            Assert.True(lanciaRazzi.isSurriscaldato);
            // The colour is read from the cannon's material instance, which is where the launcher
            // shows its heat.
            Assert.Equal(lanciaRazzi.coloreSurriscaldato, lanciaRazzi.meshCannone.material.color);

            Motore.Esegui(lanciaRazzi.tempoCaricamento + 0.05f);
            // The loading time has passed, so this refusal comes from the overheating alone.
            Assert.False(lanciaRazzi.Lancia(bersaglio));

            // Cooling at velocitaRaffreddamentoSurriscaldato per second brings the heat back to zero.
            Motore.Esegui(1f / lanciaRazzi.velocitaRaffreddamentoSurriscaldato + 0.5f);
            // The wait above is 1/velocitaRaffreddamentoSurriscaldato seconds plus a 0.5 s margin;
            // at a rate of 0.5 per second that comes to 2.5 s. The heat ends at exactly zero, not
            // below it.
            Assert.False(lanciaRazzi.isSurriscaldato);
            Assert.Equal(0f, lanciaRazzi.riscaldamento);
            Assert.Equal(lanciaRazzi.coloreNormale, lanciaRazzi.meshCannone.material.color);
            // Cool again, it fires as soon as an exploded missile is back in its pool.
            Assert.True(Motore.EseguiFinche(() => lanciaRazzi.Lancia(bersaglio), 6f));
        }

        [Fact]
        public void IlCannoneTappatoNonSparaFinoAQuandoNonEStappato()
        {
            // An AudioManager exists before the cannon is capped and uncapped.
            new GameObject("Audio").AddComponent<AudioManager>();
            Missile missile = CreaMissile();
            LanciaRazzi lanciaRazzi = CreaLanciaRazzi(missile);
            Bersaglio bersaglio = new GameObject("Bersaglio").AddComponent<Bersaglio>();

            // Tappa(0f) caps the cannon at once. While it is capped, the launch is refused even
            // though the missile is free.
            lanciaRazzi.Tappa(0f);
            Assert.False(lanciaRazzi.Lancia(bersaglio));
            lanciaRazzi.Stappa();
            // One second lets the uncapping finish before isTappato is read.
            Motore.Esegui(1f);
            Assert.False(lanciaRazzi.isTappato);
            Assert.True(lanciaRazzi.Lancia(bersaglio));
        }
    }
}
