/*
 * Covers the options, music and sound managers. OpzioniTest either builds an options manager by
 * hand, injecting a render pipeline asset through reflection, or reaches the options menu from the
 * main menu. It changes values, resets the engine with Motore.Azzera and rebuilds, then checks
 * that the values come back from the saved settings. It also checks that a fourth toast with a
 * full pool of three is dropped without errors. The other classes check a login after the services
 * manager is cleared, fades and track changes in MusicManager, each mode's track at the music
 * slider's volume, and channel and haptic handling.
 */
using System.Linq;
using System.Reflection;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>Options: the setters apply the value and keep it in Settings.json, and a second start finds it; a toast asked for with the pool full is not shown and stops nothing.</summary>
    public class OpzioniTest : TestMotore
    {
        static OpzioniManager CostruisciOpzioni(UniversalRenderPipelineAsset pipeline)
        {
            var go = new GameObject("Controller");
            go.AddComponent<AudioManager>();
            go.AddComponent<VibrationManager>();
            var opzioni = go.AddComponent<OpzioniManager>();
            // impostazioniRenderPipeline is a private field, so it is set through reflection. The
            // test then reads renderScale from that same asset to see what SetRenderScale applied.
            typeof(OpzioniManager).GetField("impostazioniRenderPipeline", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(opzioni, pipeline);
            opzioni.opzioniGrafiche = new OpzioniGrafiche();
            // All volumes start at 1 and vibration starts on. Any different value read after the
            // restart must therefore come from the saved settings.
            opzioni.opzioniAudio = new OpzioniAudio { volume = 1, volumeMusica = 1, volumeSFX = 1 };
            opzioni.opzioniVarie = new OpzioniVarie { vibrazione = true };
            Motore.Esegui(0.1f);
            return opzioni;
        }

        [Fact]
        public void LeOpzioniRestanoAllaSecondaAccensione()
        {
            var pipeline = ScriptableObject.CreateInstance<UniversalRenderPipelineAsset>();
            OpzioniManager opzioni = CostruisciOpzioni(pipeline);
            opzioni.SetVolumeGlobale(0.5f);
            opzioni.SetVolumeSFX(0.5f);
            opzioni.SetRenderScale(0.75f);
            opzioni.SetFpsMassimi(30);
            opzioni.SetVibrazione(false);

            // After the reset, a new manager and a new pipeline asset are built. targetFrameRate
            // is set back to 60, so reading 30 afterwards shows that the saved value was applied
            // again.
            Motore.Azzera();
            Application.targetFrameRate = 60;
            pipeline = ScriptableObject.CreateInstance<UniversalRenderPipelineAsset>();
            opzioni = CostruisciOpzioni(pipeline);

            Assert.Equal(0.5f, opzioni.opzioniAudio.volume);
            Assert.Equal(30, Application.targetFrameRate);
            Assert.Equal(0.75f, pipeline.renderScale);
            Assert.False(VibrationManager.Instance.vibrazioneAttiva);
            AudioManager.Instance.Play(AudioClip.Create("suono", 44100, 1, 44100, false));
            // The expected source volume is 0.25, which is global 0.5 times SFX 0.5, both restored
            // from the save. The comparison is to three decimal places.
            Assert.Equal(0.25f, AudioManager.Instance.GetComponents<AudioSource>()[0].volume, 3);
        }

        [Fact]
        public void IlGiocatoreCambiaLeOpzioniNelMenuELeRitrovaAllaSecondaAccensione()
        {
            MenuOptions menu = (MenuOptions)ApriDalMenuPrincipale(TipoMenu.Options, out _);
            Assert.Equal(1f, menu.sliderVolume.value);
            // From full scale, the -300 drag must give a volume of 0.5 and the -150 drag a music
            // value of 0.75. The +100 resolution drag must give a render scale of 1.25.
            TrascinaCursore(menu.sliderVolume, -300);
            TrascinaCursore(menu.sliderMusica, -150);
            TrascinaCursore(menu.sliderRisoluzione, 100);
            EventSystem.Clicca(menu.toggleVibrazione.gameObject, new Vector2(540, 900), 0);
            // Turning battery save on must bring targetFrameRate to 30, both now and after the
            // restart.
            EventSystem.Clicca(menu.toggleBatterySave.gameObject, new Vector2(540, 900), 0);
            Assert.Equal(0.5f, OpzioniManager.Instance.opzioniAudio.volume, 3);
            Assert.Equal(1.25f, ((UniversalRenderPipelineAsset)GraphicsSettings.defaultRenderPipeline).renderScale, 3);
            Assert.Equal(30, Application.targetFrameRate);
            Assert.False(VibrationManager.Instance.vibrazioneAttiva);

            // Esci and then Azzera come before the menu is reopened. The sliders and toggles read
            // next must therefore show what was saved.
            Motore.Esci();
            Motore.Azzera();
            menu = (MenuOptions)ApriDalMenuPrincipale(TipoMenu.Options, out _);

            Assert.Equal(0.5f, menu.sliderVolume.value, 3);
            Assert.Equal(0.75f, menu.sliderMusica.value, 3);
            Assert.Equal(1.25f, menu.sliderRisoluzione.value, 3);
            Assert.False(menu.toggleVibrazione.isOn);
            Assert.True(menu.toggleBatterySave.isOn);
            Assert.Equal(30, Application.targetFrameRate);
            Assert.False(VibrationManager.Instance.vibrazioneAttiva);
        }

        [Fact]
        public void UnQuartoToastColPoolPienoNonSiMostraENonFermaIlLogin()
        {
            MenuOptions menu = (MenuOptions)ApriDalMenuPrincipale(TipoMenu.Options, out Controller controller);

            // Sign out, in, out and in within three seconds: the fourth toast finds the pool of three full and is not shown.
            foreach (GameObject bottone in new[] { menu.bottoneSignOut, menu.bottoneLogin, menu.bottoneSignOut, menu.bottoneLogin })
            {
                Assert.True(EventSystem.Clicca(bottone, new Vector2(540, 900), 0));
                // Half a second between taps keeps all four taps within the three seconds the
                // comment above counts on.
                Motore.Esegui(0.5f);
            }
            Assert.True(EasyMobileProManager.Instance.isLoggedIn);
            // Exactly three toasts must be active and no errors logged, while the last login still
            // succeeds.
            Assert.Equal(3, controller.poolToast.GetComponentsInChildren<Toast>().Count(t => t.isAttivo));
            Assert.Equal(0, Motore.Errori);
        }
    }

    public class OpzioniSenzaServiziTest : TestMotore
    {
        [Fact]
        public void SenzaIlManagerDeiServiziIlLoginFallisceEIlMenuSiChiude()
        {
            ControllerMenu controllerMenu = AvviaFinoAlMenu(out _);
            // Clearing the private static instance field through reflection removes the services
            // manager before the options menu is opened.
            typeof(SingletonIstanziabile<EasyMobileProManager>).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Motore.Esegui(0.2f);
            MenuMain main = (MenuMain)controllerMenu.PrendiMenu(TipoMenu.Main);
            // Scrolls the main carousel to the card whose destination is Options. After a second,
            // the options menu is taken from the menu controller.
            ScorriETocca(main.carosello, main.datiSchedeCarosello.FindIndex(d => d.destinazione == TipoMenu.Options));
            Motore.Esegui(1f);
            MenuOptions menu = (MenuOptions)controllerMenu.PrendiMenu(TipoMenu.Options);

            Assert.True(EventSystem.Clicca(menu.bottoneLogin, new Vector2(540, 900), 0));
            Motore.Esegui(0.5f);
            Input.PremiTasto(KeyCode.Escape);
            Motore.Passo();
            Input.RilasciaTasto(KeyCode.Escape);
            Motore.Esegui(1f);

            // Unity's == overload makes a destroyed object compare equal to null. This therefore
            // checks that the options menu was destroyed after the Escape press, with the main
            // menu active again.
            Assert.True(menu == null);
            Assert.True(controllerMenu.PrendiMenu(TipoMenu.Main).gameObject.activeSelf);
            Assert.Equal(0, Motore.Errori);
        }
    }

    /// <summary>Music: a track loads and fades in, pauses, and changes with a crossfade.</summary>
    public class MusicaTest : TestMotore
    {
        [Fact]
        public void SuonaConFadeInPausaECambiaTraccia()
        {
            var musica = new GameObject("Musica").AddComponent<MusicManager>();
            AudioSource sorgente = musica.GetComponent<AudioSource>();
            Motore.Passo();

            // The fade-in lasts 1 s. At 0.5 s the volume must lie between 0.1 and 0.9, and by 1.5
            // s it must be 1 with no action in progress.
            musica.Play("Musiche/Menu", 1f);
            Motore.Esegui(0.5f);
            Assert.True(sorgente.isPlaying);
            Assert.InRange(sorgente.volume, 0.1f, 0.9f);
            Motore.Esegui(1f);
            Assert.Equal(1f, sorgente.volume);
            Assert.False(musica.isAzioneInCorso);

            // With a 0.2 s fade, the source must have stopped within 0.5 s.
            musica.Pausa(0.2f);
            Motore.Esegui(0.5f);
            Assert.False(sorgente.isPlaying);

            bool cambiata = false;
            // The change fades out over 0.3 s and in over 0.3 s, and the callback sets cambiata.
            // The engine runs until that happens or three seconds pass. The clip must then be
            // named Livello and playing.
            musica.CambiaTraccia("Musiche/Livello", 0.3f, 0.3f, false, () => cambiata = true);
            Assert.True(Motore.EseguiFinche(() => cambiata, 3f));
            Assert.Equal("Livello", sorgente.clip.name);
            Assert.True(sorgente.isPlaying);
        }
    }

    /// <summary>The music as the player hears it: the menu's track, each mode's track, at the volume of the options' music slider.</summary>
    public class MusicaDallAvvioTest : TestMotore
    {
        /// <summary>
        /// Clicks the child named nome at the fixed point 540, 900, and Clicca must report that the
        /// click landed.
        /// </summary>
        static void Tocca(Transform padre, string nome)
        {
            Assert.True(EventSystem.Clicca(padre.Find(nome).gameObject, new Vector2(540, 900), 0));
        }

        /// <summary>
        /// Scrolls the main carousel to the mode's card, taps that menu's Play child, and waits up
        /// to five seconds for an object named ControllerLivello.
        /// </summary>
        static void Gioca(TipoMenu modalita)
        {
            MenuMain main = (MenuMain)ControllerMenu.Instance.PrendiMenu(TipoMenu.Main);
            ScorriETocca(main.carosello, main.datiSchedeCarosello.FindIndex(d => d.destinazione == modalita));
            Motore.Esegui(1f);
            Tocca(ControllerMenu.Instance.PrendiMenu(modalita).transform, "Play");
            Assert.True(Motore.EseguiFinche(() => GameObject.Find("ControllerLivello") != null, 5f));
        }

        static AudioSource Traccia(string nome)
        {
            // Waits until the clip has the given name and no action is running, so the volume read
            // is the settled one and not a value mid-fade.
            Assert.True(Motore.EseguiFinche(() => MusicManager.Instance.audioSource.clip?.name == nome && !MusicManager.Instance.isAzioneInCorso, 5f));
            Assert.True(MusicManager.Instance.audioSource.isPlaying);
            return MusicManager.Instance.audioSource;
        }

        [Fact]
        public void IlMenuELeModalitaSuonanoLeLoroTracceAlVolumeDelleOpzioni()
        {
            MenuOptions opzioni = (MenuOptions)ApriDalMenuPrincipale(TipoMenu.Options, out Controller controller);
            // The arcade record of 50 is set before playing. The short run below must stay under
            // it.
            controller.salvataggio.recordArcade = 50;
            Assert.Equal(1f, Traccia("MusicaMenu").volume);
            // The -300 drag on the music slider must halve the menu track's volume, from 1 to 0.5.
            TrascinaCursore(opzioni.sliderMusica, -300);
            Motore.Esegui(0.1f);
            Assert.Equal(0.5f, Traccia("MusicaMenu").volume, 3);
            Input.PremiTasto(KeyCode.Escape);
            Motore.Passo();
            Input.RilasciaTasto(KeyCode.Escape);
            Motore.Esegui(1f);

            // The arcade level has no track of its own: it plays its setting's; from the result screen (no record, so
            // the music goes on), home brings the menu's back.
            Gioca(TipoMenu.Arcade);
            Assert.Equal(0.5f, Traccia("MusicaCielo").volume, 3);
            ControllerLivello livello = GameObject.Find("ControllerLivello").GetComponent<ControllerLivello>();
            Assert.True(Motore.EseguiFinche(() => livello.giocatore.canTap, 5f));
            // The swipe comes only once the player can tap. The test then waits for the revive
            // dialog of the arcade result screen.
            Swipe(Vector2.left);
            Assert.True(Motore.EseguiFinche(() => livello.menuPostArcade.modaleRewardedAd.gameObject.activeSelf, 5f));
            // Refusing the revive, then tapping Home in the lower group, must bring back the menu
            // track at the slider's volume of 0.5.
            Tocca(livello.menuPostArcade.modaleRewardedAd.transform, "BottoneNo");
            Motore.Esegui(1f);
            Tocca(livello.menuPostArcade.gruppoInferiore.transform, "Home");
            Assert.Equal(0.5f, Traccia("MusicaMenu").volume, 3);

            // The race level has its own.
            Motore.Esegui(1f);
            Gioca(TipoMenu.Race);
            Traccia("MusicaRace");
        }
    }

    /// <summary>Sound effects and haptics: a busy channel hands the clip on; light, medium and heavy differ.</summary>
    public class SuoniTest : TestMotore
    {
        [Fact]
        public void CanaleOccupatoPassaAlLiberoEVibrazioniDistinte()
        {
            var go = new GameObject("Controller");
            var audio = go.AddComponent<AudioManager>();
            var vibrazione = go.AddComponent<VibrationManager>();
            vibrazione.vibrazioneAttiva = true;
            Motore.Passo();

            AudioClip clip = AudioClip.Create("salto", 44100, 1, 44100, false);
            // After clip.Play, the manager's Play with the same clip must leave channels 0 and 1
            // playing and channel 2 idle.
            clip.Play();
            audio.Play(clip, go.transform);
            Assert.True(audio.IsChannelPlaying(0));
            Assert.True(audio.IsChannelPlaying(1));
            Assert.False(audio.IsChannelPlaying(2));

            vibrazione.VibraLight();
            Motore.Esegui(0.5f);
            vibrazione.VibraMedium();
            Motore.Esegui(0.5f);
            vibrazione.VibraHeavy();
            // VibrazioneBreve(0) must be logged as LightImpact. The register holds every haptic in
            // call order, so the four calls give four entries.
            vibrazione.VibrazioneBreve(0);
            Assert.Equal(new[] { HapticTypes.LightImpact, HapticTypes.MediumImpact, HapticTypes.HeavyImpact, HapticTypes.LightImpact }, MMVibrationManager.Registro);
        }
    }
}
