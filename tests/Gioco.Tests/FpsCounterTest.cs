/*
 * Feeds the FPS counter fixed frame durations and reads what it reports, both as the text passed
 * to its event and in its fps fields. It also starts the first scene twice, to see that the
 * counter is shown in development mode only.
 */
using Avvio;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>
    /// The FPS counter hands on the FPS and the milliseconds of the frame as one text; the first scene shows it in
    /// development mode only.
    /// </summary>
    public class FpsCounterTest : TestMotore
    {
        [Fact]
        public void IlContatoreMostraFpsEMillisecondi()
        {
            GameObject go = new GameObject("Fps");
            // The object is configured while inactive, so the component starts with these fields
            // already set.
            go.SetActive(false);
            FpsCounter contatore = go.AddComponent<FpsCounter>();
            contatore.sogliaTimer = 0.1f;
            contatore.mostraFPS = true;
            contatore.mostraMillisecondi = true;
            contatore.eventoAggiornaScritta = new UnityEventStringa();
            string testo = null;
            contatore.eventoAggiornaScritta.AddListener(s => testo = s);
            go.SetActive(true);

            Motore.DurataFrame = 1f / 32f;
            Motore.Esegui(0.5f);

            // Frames of 1/32 s give 32 fps and 31.25 ms, which is shown as 31.
            Assert.Equal("32fps 31", testo);
        }

        [Fact]
        public void GliFpsNormalizzatiSonoQuelliVeriColTempoRallentato()
        {
            FpsCounter contatore = new GameObject("Fps").AddComponent<FpsCounter>();
            contatore.sogliaTimer = 0.1f;
            contatore.normalizzaFPS = true;
            contatore.eventoAggiornaScritta = new UnityEventStringa();

            // At a time scale of 0.5 the counter reads 64 fps; normalised, 64 × 0.5 gives the real
            // 32.
            Time.timeScale = 0.5f;
            Motore.DurataFrame = 1f / 32f;
            Motore.Esegui(0.5f);

            Assert.Equal(64, contatore.fps);
            Assert.Equal(32, contatore.fpsNormalizzati);
        }

        [Fact]
        public void NellaPrimaScenaIlContatoreSiVedeSoloInModalitaSviluppo()
        {
            for (int avvio = 0; avvio < 2; avvio++)
            {
                Motore.Azzera();
                Scena.Prepara();
                // Development mode is on for the first start and off for the second, and it is set
                // before the loop runs.
                Scena.CostruisciPrimaScena().impostazioniDebug.developmentMode = avvio == 0;
                GameObject contatore = GameObject.Find("FpsCounter");
                Assert.True(Motore.EseguiFinche(() => SceneManager.GetSceneByName(Scena.SelezioneStoria).isLoaded, 5f));
                Motore.Esegui(0.5f);

                Assert.Equal(avvio == 0, contatore.activeSelf);
                // Even when hidden, the counter keeps its text in the fps-then-milliseconds form.
                Assert.Matches(@"^\d+fps \d+$", contatore.GetComponent<TMP_Text>().text);
            }
        }
    }
}
