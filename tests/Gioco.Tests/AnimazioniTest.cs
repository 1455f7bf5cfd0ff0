/*
 * Drives the procedural animation components by setting their fields as the inspector would,
 * running the engine loop for set times and then reading the transform or the component's own
 * progress. Private members, such as the pendulum's axis and its inspector button, are reached
 * through reflection. Most checks accept a range of values rather than a single exact one.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>
    /// The procedural animation components (pendulum, squash and stretch, scale, follow) on the engine loop,
    /// as the inspector and the game's scripts set them up.
    /// </summary>
    public class AnimazioniTest : TestMotore
    {
        /// <summary>
        /// Angle in degrees between the rotation and identity: 0 at rest, and at most the
        /// pendulum's angolo of 90 at full swing.
        /// </summary>
        static float Angolo(Transform t) { return Quaternion.Angle(t.rotation, Quaternion.identity); }

        [Fact]
        public void IlBottonePlayOneShotDelPendoloInPlayModeFaUnaOscillazione()
        {
            GameObject pendolo = new GameObject("Pendolo");
            Pendolo script = pendolo.AddComponent<Pendolo>();
            script.velocita = 1f;
            script.angolo = 90f;
            // The rotation axis is private, so it is set through reflection; on Z the swing shows
            // up in Angolo.
            typeof(Pendolo).GetField("asseRotazione", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(script, Asse.Z);
            // Not playing, it swings once when it starts and then rests.
            Motore.Esegui(1.5f);
            Assert.InRange(Angolo(pendolo.transform), 0f, 0.5f);

            // The inspector's PlayOneShot button, which is enabled only in play mode.
            typeof(Pendolo).GetMethod("BottonePlayOneShot", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(script, null);
            // A quarter second into the one shot at velocita 1, the angle must lie between 30 and
            // the 90-degree limit, with half a degree of slack.
            Motore.Esegui(0.25f);
            Assert.InRange(Angolo(pendolo.transform), 30f, 90.5f);
            // Another 1.5 s ends the one shot: the pendulum is back within half a degree of rest
            // and no longer playing.
            Motore.Esegui(1.5f);
            Assert.InRange(Angolo(pendolo.transform), 0f, 0.5f);
            Assert.False(script.isPlaying);
        }

        [Fact]
        public void LoSquashStretchSullaVelocitaFaUnCicloInteroColOneShot()
        {
            SquashStretch squash = new GameObject("Molla").AddComponent<SquashStretch>();
            squash.isVelocityBased = true;
            squash.velocita = 1f;
            // EaseInOut from 1 down to 0 over one unit of time; at velocita 1 the whole cycle
            // takes about a second.
            squash.curva = AnimationCurve.EaseInOut(0, 1, 1, 0);

            squash.PlayOneShot();
            // At 0.5 s progress must be near 0.5 and the component still playing; 0.7 s more, 1.2
            // s in all, must have ended it.
            Motore.Esegui(0.5f);
            Assert.True(squash.isPlaying);
            Assert.InRange(squash.percentualeProgresso, 0.4f, 0.6f);
            Motore.Esegui(0.7f);
            Assert.False(squash.isPlaying);
        }

        [Fact]
        public void ConUnOffsetLoSquashStretchFaScattareLEventoAlSuoPunto()
        {
            SquashStretch squash = new GameObject("Molla").AddComponent<SquashStretch>();
            squash.stretch = 0.2f;
            squash.velocita = 1f;
            squash.curva = AnimationCurve.Linear(0, 0, 1, 1);
            // The 0.5 offset starts the cycle partway, yet the event at tempoRitardo 0.3 must fire
            // between 0.2 and 0.4 s of play, and only once.
            squash.offsetAnimazione = 0.5f;
            int scattati = 0;
            EventoAnimazione evento = new EventoAnimazione { tempoRitardo = 0.3f, evento = new UnityEvent() };
            evento.evento.AddListener(() => scattati++);
            squash.eventiAnimazione = new[] { evento };

            // Playing is switched on directly rather than through PlayOneShot.
            squash.isPlaying = true;
            Motore.Esegui(0.2f);
            Assert.Equal(0, scattati);
            Motore.Esegui(0.2f);
            Assert.Equal(1, scattati);
        }

        [Fact]
        public void LaScalaNonOgniFrameSiAggiornaConLaFrequenzaDiBase()
        {
            GameObject oggetto = new GameObject("Stantuffo");
            Scala scala = oggetto.AddComponent<Scala>();
            scala.dontRunEveryFrame = true;
            scala.velocita = 1f;
            scala.curva = AnimationCurve.Linear(0, 0, 1, 1);
            scala.scalaFinale = Vector3.one * 2f;
            // One step lets the component start before the action is called.
            Motore.Passo();

            // The target is computed on the action, as dontRunEveryFrame asks.
            oggetto.ScalaOneShot();
            // With a linear curve from scale 1 to scalaFinale 2 at velocita 1, after 0.5 s x
            // should be about 1 + 0.5 × (2 − 1) = 1.5.
            Motore.Esegui(0.5f);
            Assert.InRange(oggetto.transform.localScale.x, 1.4f, 1.6f);
        }

        [Fact]
        public void SeguiCopiaLaRotazioneDiUnBersaglioGiaRuotato()
        {
            GameObject bersaglio = new GameObject("Bersaglio");
            bersaglio.transform.rotation = Quaternion.Euler(0, 90, 0);
            Segui segui = new GameObject("Ombra").AddComponent<Segui>();
            segui.target = bersaglio.transform;
            segui.copiaRotazione = true;

            // The target is already turned 90 degrees before the first step, and the follower must
            // match it within 0.1 degrees; after the target turns to 30 degrees, one step is
            // enough to match again.
            Motore.Passo();
            Assert.InRange(Quaternion.Angle(bersaglio.transform.rotation, segui.transform.rotation), 0f, 0.1f);
            bersaglio.transform.rotation = Quaternion.Euler(0, 30, 0);
            Motore.Passo();
            Assert.InRange(Quaternion.Angle(bersaglio.transform.rotation, segui.transform.rotation), 0f, 0.1f);
        }
    }
}
