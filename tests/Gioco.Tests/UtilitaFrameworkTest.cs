/*
 * Tests framework utilities: the object pool and its growth, a non-repeating random draw, version
 * comparison, mode, menu and weekday conversions, platform-based activation, the dynamic-bone
 * plane collider and visibility callbacks. The pool tests go through CreaPool, which configures a
 * PoolSystem on an inactive object, activates it and steps once. Other tests call the helpers
 * directly and check results traced by hand from the inputs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Gioco.Tests
{
    public class UtilitaFrameworkTest : TestMotore
    {
        /// <summary>
        /// Unity delays Awake and OnEnable of a component added to an inactive object until that
        /// object is activated. Keeping the object inactive lets every field below be set before
        /// the pool starts, and the step at the end lets it fill.
        /// </summary>
        static PoolSystem CreaPool(int numeroOggetti, bool canExpand, float tempoYieldCiclo = 0)
        {
            var prefab = Motore.NuovoPrefab("Toast");
            var oggetto = new GameObject("Pool");
            oggetto.SetActive(false);
            var pool = oggetto.AddComponent<PoolSystem>();
            pool.prefab = prefab;
            pool.numeroOggetti = numeroOggetti;
            pool.disattivaOggettiPool = true;
            pool.container = oggetto.transform;
            pool.canExpand = canExpand;
            pool.tempoYieldCiclo = tempoYieldCiclo;
            pool.callbackInizializzazione = new UnityEvent();
            oggetto.SetActive(true);
            Motore.Passo();
            return pool;
        }

        [Fact]
        public void PoolDaOggettiLiberiESiEspandeSenzaPerdereQuelliInUso()
        {
            var pool = CreaPool(2, canExpand: true);
            // The first object is placed at the requested position, and both objects come from the
            // two prebuilt slots.
            GameObject primo = pool.Istanzia(new Vector3(1, 2, 3));
            GameObject secondo = pool.Istanzia(Vector3.zero);

            Assert.True(primo.activeSelf && secondo.activeSelf && primo != secondo);
            Assert.Equal(new Vector3(1, 2, 3), primo.transform.position);
            // With both objects in use the third request returns null. With expansion allowed, the
            // next step grows the array to 12 in this setup.
            Assert.Null(pool.Istanzia(Vector3.zero));
            Motore.Passo();

            Assert.Equal(12, pool.oggettiPool.Length);
            // The objects in use keep slots 0 and 1 after the pool grows, and the new slots can be
            // handed out.
            Assert.Same(primo, pool.oggettiPool[0]);
            Assert.Same(secondo, pool.oggettiPool[1]);
            Assert.NotNull(pool.Istanzia(Vector3.zero));

            var senzaEspansione = CreaPool(1, canExpand: false);
            senzaEspansione.Istanzia(Vector3.zero);
            // Without expansion a full pool returns null and stays at a single slot after the
            // step.
            Assert.Null(senzaEspansione.Istanzia(Vector3.zero));
            Motore.Passo();
            Assert.Single(senzaEspansione.oggettiPool);
        }

        [Fact]
        public void PoolCreatoSuPiuFrameDaQuelliGiaProntiESiEspandeSenzaDoppioni()
        {
            // With tempoYieldCiclo 0.1 the pool is filled over several frames, so after the first
            // step only slot 0 is ready.
            var pool = CreaPool(2, canExpand: true, tempoYieldCiclo: 0.1f);
            GameObject primo = pool.Istanzia(Vector3.zero);
            Assert.NotNull(primo);
            // The second slot is still empty: nothing free yet, so the pool grows.
            Assert.Null(pool.Istanzia(Vector3.zero));
            // Two seconds let both the initial filling and the growth finish.
            Motore.Esegui(2f);

            Assert.Equal(12, pool.container.childCount);
            // Twelve children and twelve distinct non-null entries mean the growth did not
            // duplicate objects in the slots that were still being filled.
            Assert.Equal(12, pool.oggettiPool.Where(o => o != null).Distinct().Count());
            Assert.Same(primo, pool.oggettiPool[0]);
        }

        [Fact]
        public void RandomizerNonRipeteEstraeTuttiPrimaDiRicominciare()
        {
            var randomizer = new RandomizerNonRipete();
            // The bounds 3 and 7 give five values. Marking 0 as drawn removes 3, the first value
            // of the range, as the result below shows.
            randomizer.AggiornaLimiti(3, 7);
            randomizer.SetNumeroComeGiaEstratto(0);

            // The four remaining draws are sorted before comparing, because only the set {4, 5, 6,
            // 7} is fixed and not the order.
            var giro = Enumerable.Range(0, 4).Select(_ => randomizer.Estrai()).OrderBy(n => n);
            Assert.Equal(new[] { 4, 5, 6, 7 }, giro);
            // Once all values are used a new round starts, so any value from 3 to 7 is allowed.
            Assert.InRange(randomizer.Estrai(), 3, 7);
        }

        [Fact]
        public void VersioniConfrontate()
        {
            var v123 = new Versione { majorVersion = 1, minorVersion = 2, hotfixVersion = 3 };
            var v130 = new Versione { majorVersion = 1, minorVersion = 3, hotfixVersion = 0 };
            var altra123 = new Versione { majorVersion = 1, minorVersion = 2, hotfixVersion = 3 };

            // 1.3.0 beats 1.2.3 on the minor number, and two separate 1.2.3 instances compare
            // equal in both directions.
            Assert.True(v130 > v123 && v123 < v130 && v123 <= altra123 && v123 >= altra123);
            Assert.False(v123 > v130 || v123 != altra123);
            // Equal versions must also share a hash code, so they behave as one key in hashed
            // collections.
            Assert.True(v123.Equals(altra123) && v123.GetHashCode() == altra123.GetHashCode());
            Assert.Equal("1.3.0", v130.ToString());

            Versione nessuna = null;
            // The operators must accept null on either side without throwing: null equals null,
            // and a version never equals null.
            Assert.True(nessuna == null && v123 != null && !(v123 == null) && !(nessuna != null));
        }

        [Fact]
        public void ModalitaMenuEGiorni()
        {
            Assert.Equal(TipoMenu.Story, Modalita.TutorialStory.ConvertiInMenu());
            Assert.Equal(TipoMenu.Main, Modalita.TutorialArcade.ConvertiInMenu());
            Assert.Equal(Modalita.Race, TipoMenu.Race.ConvertiInModalita());
            Assert.True(Modalita.TutorialArcade.IsArcade() && Modalita.TutorialStory.IsStory() && !Modalita.Race.IsStory());
            Assert.Equal(GiornoDellaSettimana.Sabato, System.DayOfWeek.Saturday.ConvertiGiornoSettimana());
            Assert.Equal(System.DayOfWeek.Sunday, GiornoDellaSettimana.Domenica.ConvertiGiornoSettimana());
            Assert.Equal(System.DayOfWeek.Monday, GiornoDellaSettimana.Lunedi.ConvertiGiornoSettimana());
            // 7384 s = 2 h (7200) + 3 min (180) + 4 s, formatted as "02:03:04".
            Assert.Equal("02:03:04", 7384.ConvertiInStringaRecordCorsa());
            // The last enum value is taken as the name count minus one, which relies on
            // Ambientazione values running 0..n-1, and its successor wraps to 0.
            Ambientazione ultima = (Ambientazione)(System.Enum.GetNames(typeof(Ambientazione)).Length - 1);
            Assert.Equal((Ambientazione)0, ultima.PrendiAmbientazioneSuccessiva());
        }

        [Fact]
        public void OggettiAttivatiSecondoLaPiattaforma()
        {
            var soloAndroid = new GameObject("SoloAndroid");
            // Android is expected to be inactive, so this test assumes it is not running on
            // Android. The other two objects use the current platform, so they always match.
            soloAndroid.AddComponent<AttivaSePlatform>().attivaSe = RuntimePlatform.Android;
            var soloEditor = new GameObject("SoloEditor");
            soloEditor.AddComponent<AttivaSePlatform>().attivaSe = Application.platform;
            var nascostoQui = new GameObject("NascostoQui");
            nascostoQui.AddComponent<DisattivaSePlatform>().disattivaSe = Application.platform;
            // One step lets the platform components run and set each object's active state.
            Motore.Passo();

            Assert.False(soloAndroid.activeSelf);
            Assert.True(soloEditor.activeSelf);
            Assert.False(nascostoQui.activeSelf);
        }

        [Fact]
        public void PianoDelDynamicBoneSpingeFuoriLaParticella()
        {
            var piano = new GameObject("Piano").AddComponent<DynamicBonePlaneCollider>();
            piano.transform.position = new Vector3(0, 1, 0);

            Vector3 sotto = new Vector3(2, 0.5f, 0);
            // With the default rotation the plane sits at y = 1. A particle at y 0.5 with radius
            // 0.1 is pushed to 1.1 (plane plus radius), and x stays at 2.
            Assert.True(piano.Collide(ref sotto, 0.1f));
            Assert.Equal(1.1f, sotto.y, 4);
            Assert.Equal(2f, sotto.x, 4);

            Vector3 sopra = new Vector3(0, 3, 0);
            Assert.False(piano.Collide(ref sopra, 0.1f));

            // With the Inside bound, the particle at y 3 now collides and is pushed to 0.9 (plane
            // minus radius).
            piano.m_Bound = DynamicBoneColliderBase.Bound.Inside;
            Assert.True(piano.Collide(ref sopra, 0.1f));
            Assert.Equal(0.9f, sopra.y, 4);
        }

        [Fact]
        public void VisibileCallbackChiamaGliEventiQuandoIlRendererEntraEdEsceDallaVista()
        {
            var oggetto = new GameObject("Visibile", typeof(SpriteRenderer));
            var callback = oggetto.AddComponent<VisibileCallback>();
            int visibile = 0, invisibile = 0;
            callback.eventoOnVisible.AddListener(() => visibile++);
            callback.eventoOnInvisible.AddListener(() => invisibile++);

            // Each visibility change must fire exactly one of the two events.
            oggetto.GetComponent<SpriteRenderer>().ImpostaVisibile(true);
            oggetto.GetComponent<SpriteRenderer>().ImpostaVisibile(false);

            Assert.Equal(1, visibile);
            Assert.Equal(1, invisibile);
        }
    }
}
