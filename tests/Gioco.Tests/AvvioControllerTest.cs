/*
 * Starts the game from its first scene and follows the Controller through the intro, the loading
 * of the story selection scene, game services sign-in, the saves and the helpers it offers the
 * other screens. Every test builds the scene with Avvia, then runs the engine loop for set times
 * or until a condition holds, checking state in between. A second start within the same test reads
 * the save the first one left on disk.
 */
using System.IO;
using Avvio;
using EasyMobile;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Gioco.Tests
{
    public class AvvioControllerTest : TestMotore
    {
        /// <summary>
        /// Scena.Prepara must come before the first scene is built; the returned Controller is the
        /// one every check reads.
        /// </summary>
        static Controller Avvia()
        {
            Scena.Prepara();
            return Scena.CostruisciPrimaScena();
        }

        [Fact]
        public void LAvvioPassaDallIntroAllaSelezioneStoria()
        {
            Controller controller = Avvia();

            Motore.Esegui(0.5f);
            Assert.Equal(Modalita.Intro, controller.modalita);
            Assert.True(controller.menuIniziale.activeSelf);

            // The loader grows in through its transition at the first second, and goes once the scene is loaded.
            Motore.Esegui(0.6f);
            // About 1.1 s in, the loader is partway through its growth, so its x scale lies
            // between 0.55 and 0.95.
            Assert.InRange(controller.loader.transform.localScale.x, 0.55f, 0.95f);
            // The story selection scene has five seconds to load, and the loader then has one more
            // second to switch off.
            Assert.True(Motore.EseguiFinche(() => SceneManager.GetSceneByName(Scena.SelezioneStoria).isLoaded, 5f));
            Assert.True(Motore.EseguiFinche(() => !controller.loader.gameObject.activeSelf, 1f));
            Assert.False(controller.menuIniziale.activeSelf);
            Assert.NotNull(GameObject.Find("MenuStorySelection"));
            // Uses Unity's bool conversion of an Object: the Controller must survive the scene
            // change.
            Assert.True(controller);
            Assert.True(GameServices.IsInitialized());
            // Once sign-in has answered every board gets the save's score, but a race day with no time yet.
            string profilo = File.ReadAllText(Path.Combine(GameServices.Cartella, "Profilo.json"));
            // The profile written by the game services must name the four leaderboards story,
            // arcade, mano_migliore and mano_peggiore, and no race day leaderboard.
            Assert.All(new[] { "story", "arcade", "mano_migliore", "mano_peggiore" }, id => Assert.Contains("\"leaderboard_" + id + "\"", profilo));
            Assert.DoesNotContain("\"leaderboard_corsa_", profilo);
            Assert.Equal(0, Motore.Errori);
        }

        [Fact]
        public void UnSecondoAvvioTrovaIlSalvataggioDelPrimo()
        {
            Controller controller = Avvia();
            Motore.Esegui(0.1f);
            controller.salvataggio.diamanti = 42;
            // Motore.Esci ends the first run and Azzera clears the engine, but the save on disk
            // stays for the second start.
            Motore.Esci();

            Motore.Azzera();
            controller = Avvia();
            Motore.Esegui(0.1f);

            Assert.Equal(42, controller.salvataggio.diamanti);
            // Each start adds one, so two starts give 2; no level progress entry may come back
            // null.
            Assert.Equal(2, controller.salvataggio.accensioniTotaliUtente);
            Assert.All(controller.salvataggio.listaProgressoLivelli, p => Assert.NotNull(p));
        }

        [Fact]
        public void IlSalvataggioCriptatoSiRilegge()
        {
            Controller controller = Avvia();
            // Set before the first step, so the save written afterwards is encrypted.
            controller.salvataggioCriptato = true;
            Motore.Esegui(0.1f);
            controller.salvataggio.diamanti = 7;
            controller.Salva(false);

            // The encrypted file must not show the field name in clear; the in-memory save is then
            // replaced with an empty one, so the 7 can only come back from the file.
            Assert.DoesNotContain("diamanti", File.ReadAllText(Path.Combine(cartellaDati, controller.nomeSalvataggio + ".json")));
            controller.salvataggio = new Controller.SalvataggioClimbTheLadder();
            controller.CaricaSalvataggioLocale();
            Assert.Equal(7, controller.salvataggio.diamanti);
        }

        [Fact]
        public void LeImpostazioniDebugSaltanoServiziECloud()
        {
            Controller controller = Avvia();
            // Both flags are set before the loop runs; with them, the services are still
            // uninitialised after half a second.
            controller.impostazioniDebug.saltaInizializzazioneServizi = true;
            controller.impostazioniDebug.saltaCaricamentoCloud = true;

            Motore.Esegui(0.5f);

            Assert.False(GameServices.IsInitialized());
        }

        [Fact]
        public void IlNumeroLivelloSiLeggeDalNome()
        {
            Controller controller = Avvia();
            Livello livello = ScriptableObject.CreateInstance<Livello>();

            livello.name = "Livello_1_2";
            // "Livello_1_2" gives 102 and "Livello_0_10" gives 1010, or 10 when the second
            // argument is true.
            Assert.Equal(102, controller.GetNumeroLivello(livello));
            livello.name = "Livello_0_10";
            Assert.Equal(1010, controller.GetNumeroLivello(livello));
            Assert.Equal(10, controller.GetNumeroLivello(livello, true));
        }

        [Fact]
        public void IlTimerDelControllerMostraLInterstitialQuandoPronto()
        {
            Controller controller = Avvia();
            Motore.Esegui(0.5f);
            // With a threshold of 1 and an ad ready, the controller's timer must show exactly one
            // interstitial within 1.5 s.
            controller.sogliaInterstitialAd = 1;
            controller.isInterstitialAdReady = true;

            Motore.Esegui(1.5f);

            Assert.Equal(1, controller.adManager.adMostrati);
        }

        [Fact]
        public void IlToastEsceDalPoolEToglierliLoFaScadere()
        {
            Controller controller = Avvia();
            Motore.Esegui(0.2f);

            DatiToast datiToast = ScriptableObject.CreateInstance<DatiToast>();
            datiToast.scritta = Resources.Load<StringaTradotta>("Traduzioni/Loader_1");
            controller.Toast(datiToast);
            Motore.Esegui(0.5f);
            // The toast is taken from the pool, so it is looked up among the pool's children.
            Toast toast = controller.poolToast.GetComponentInChildren<Toast>();
            Assert.True(toast.isAttivo);

            // After the active toasts are removed, half a second is enough for this one to turn
            // off.
            controller.TogliToastAttivi();
            Motore.Esegui(0.5f);
            Assert.False(toast.gameObject.activeSelf);
        }
    }
}
