using UnityEngine;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>
    /// Story level play, the player side: countdown, combo timer, rage mode, stars.
    /// STAGED: Giocatore and the level controller enter the build once Mano and ControllerLanciaRazzi compile.
    /// </summary>
    public class LivelloStoryTest : TestMotore
    {
        private static Transizione NuovaTransizione(string nome)
        {
            return new GameObject(nome).AddComponent<Transizione>();
        }

        /// <summary>The level controller and player as the level scene holds them (inactive: no Start).</summary>
        private static ControllerLivello NuovoLivello()
        {
            new GameObject("PowerupManager").AddComponent<PowerupManager>();
            GameObject oggettoGiocatore = new GameObject("Giocatore");
            oggettoGiocatore.SetActive(false);
            Giocatore giocatore = oggettoGiocatore.AddComponent<Giocatore>();

            GameObject oggettoControllore = new GameObject("ControllerLivello");
            oggettoControllore.SetActive(false);
            ControllerLivello controllerLivello = oggettoControllore.AddComponent<ControllerLivello>();
            controllerLivello.giocatore = giocatore;
            giocatore.controllerLivello = controllerLivello;
            return controllerLivello;
        }

        [Fact]
        public void IlContoAllaRovesciaFaPartireIlLivelloDopoTreSecondi()
        {
            ControllerLivello controllerLivello = NuovoLivello();

            TimerCooldown timer = new GameObject("TimerCooldown").AddComponent<TimerCooldown>();
            timer.tempoTraSecondi = 1f;
            timer.controllerLivello = controllerLivello;
            timer.overlay = NuovaTransizione("Overlay");
            timer.scrittaTre = NuovaTransizione("Tre");
            timer.scrittaDue = NuovaTransizione("Due");
            timer.scrittaUno = NuovaTransizione("Uno");
            new GameObject("AudioManager").AddComponent<AudioManager>();

            timer.IniziaCooldown();
            Motore.Esegui(2.5f);
            Assert.False(controllerLivello.giocatore.canTap);

            Motore.Esegui(0.7f);
            Assert.True(controllerLivello.partitaIniziata);
            Assert.True(controllerLivello.giocatore.canTap);
        }

        [Theory]
        [InlineData(0, 3)]
        [InlineData(2, 2)]
        [InlineData(5, 1)]
        public void LeStelleScendonoConLeMorti(int morti, int stelle)
        {
            ControllerLivello controllerLivello = NuovoLivello();
            controllerLivello.giocatore.vinto = true;
            controllerLivello.morti = morti;

            Assert.Equal(stelle, controllerLivello.TrovaStelleStory());
        }

        [Fact]
        public void SenzaVittoriaNessunaStella()
        {
            ControllerLivello controllerLivello = NuovoLivello();

            Assert.Equal(0, controllerLivello.TrovaStelleStory());
        }
    }
}
