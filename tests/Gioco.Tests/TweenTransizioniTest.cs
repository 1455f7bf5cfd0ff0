/*
 * Checks the game's tween library on move and scale tweens, the enter/exit transition component,
 * and several procedural animation components. Those components are a pendulum, a shaker,
 * squash-stretch, follow and look-at. Each test advances the engine loop by a known time and
 * checks transforms, flags or callbacks against values traced from the durations and speeds set up
 * front. Where an exact value depends on where the loop's steps fall, the assertions accept a
 * range.
 */
using UnityEngine;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>
    /// The game's own tween library, the transitions and the procedural animation components, run on the
    /// engine loop.
    /// </summary>
    public class TweenTransizioniTest : TestMotore
    {
        [Fact]
        public void UnTweenDiMovimentoArrivaCompletaEViene_Ritirato()
        {
            GameObject oggetto = new GameObject("Oggetto");
            bool completato = false;
            // Moves to (2, 4, 0) over 0.6 s, and the completion callback sets a local flag.
            Tween tween = LorrariaTween.Muovi(oggetto, new Vector3(2, 4, 0), 0.6f).SetOnComplete(() => completato = true);

            // With no curve the path is linear in time: a quarter of the time, a quarter of the way.
            Motore.Esegui(0.15f);
            // 0.15 / 0.6 = 0.25 of the time, and 0.25 × 2 = 0.5 on x, checked to two decimals.
            Assert.Equal(0.5f, oggetto.transform.position.x, 2);
            Assert.True(LorrariaTween.IsTweening(oggetto));

            // The total of 0.65 s passes the 0.6 s duration, so the tween lands exactly on the
            // target, completes and is no longer tracked.
            Motore.Esegui(0.5f);
            Assert.Equal(new Vector3(2, 4, 0), oggetto.transform.position);
            Assert.True(completato);
            Assert.False(LorrariaTween.IsTweening(tween));
        }

        [Fact]
        public void UnNuovoTweenDelloStessoTipoCancellaIlPrecedenteEIlDelayAspetta()
        {
            GameObject oggetto = new GameObject("Oggetto");
            bool cancellato = false;
            LorrariaTween.Scala(oggetto, 3f, 1f).SetOnCancel(() => cancellato = true);
            // The second scale tween on the same object cancels the first at once, even though the
            // second still has 0.3 s of delay to wait.
            LorrariaTween.Scala(oggetto, 2f, 0.2f).SetDelay(0.3f);

            Motore.Esegui(0.2f);
            Assert.True(cancellato);
            // At 0.2 s the delay is still running and the cancelled tween no longer moves
            // anything, so the scale is exactly one.
            Assert.Equal(Vector3.one, oggetto.transform.localScale);

            // By 0.7 s the delayed tween has run from 0.3 s to 0.5 s and finished at scale 2.
            Motore.Esegui(0.5f);
            Assert.Equal(Vector3.one * 2f, oggetto.transform.localScale);
        }

        [Fact]
        public void LaTransizioneEntraDaScalaZeroEEsceDisattivando()
        {
            GameObject pannello = new GameObject("Pannello");
            Transizione transizione = pannello.AddComponent<Transizione>();
            transizione.ENTRATA = transizione.USCITA = true;
            // The entrance grows from scale zero over 0.4 s, and the exit moves the panel by (0,
            // -5, 0) over 0.4 s.
            transizione.animazioneEntrata = new Transizione.AnimazioneCompleta { SCALA = true, scala = new Transizione.AnimazioneScala { scala = Vector3.zero, parametri = new ParametriAnimazione { durata = 0.4f } } };
            transizione.animazioneUscita = new Transizione.AnimazioneCompleta { MOVIMENTO = true, movimento = new Transizione.AnimazioneMovimento { vettoreMovimento = new Vector3(0, -5, 0), parametri = new ParametriAnimazione { durata = 0.4f } } };

            bool apparso = false, scomparso = false;
            transizione.Appari(() => apparso = true);
            Motore.Passo();
            // A single step after Appari the scale is under half, which shows the entrance starts
            // from zero rather than from the current scale.
            Assert.True(pannello.transform.localScale.x < 0.5f);
            Motore.Esegui(0.5f);
            Assert.True(apparso);
            Assert.Equal(Vector3.one, pannello.transform.localScale);

            transizione.Scompari(() => scomparso = true);
            Motore.Esegui(0.2f);
            // Halfway through the 0.4 s exit, y must lie between -4 and -1 (it is -2.5 on a linear
            // path).
            Assert.InRange(pannello.transform.position.y, -4f, -1f);
            Motore.Esegui(0.3f);
            Assert.True(scomparso);
            // Finishing the exit deactivates the panel's GameObject.
            Assert.False(pannello.activeSelf);
        }

        [Fact]
        public void IlPendoloCompletaLOscillazioneERicomincia()
        {
            GameObject pendolo = new GameObject("Pendolo");
            Pendolo script = pendolo.AddComponent<Pendolo>();
            script.isPlaying = true;
            script.velocita = 1f;
            script.angolo = 90f;
            // asseRotazione is a non-public field set by reflection, so the name string must match
            // the field exactly.
            typeof(Pendolo).GetField("asseRotazione", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(script, Asse.Z);

            // With speed 1 and angle 90 the swing reaches about 90 degrees at 0.5 s, returns near
            // 0 by 0.98 s and is back near 90 at 1.48 s. A full swing therefore takes about 1 s
            // and then repeats. eulerAngles are reported in 0–360, so the lower bound of 0 also
            // rejects a small overshoot below zero, which would read as about 359.
            Motore.Esegui(0.5f);
            Assert.InRange(pendolo.transform.eulerAngles.z, 80f, 90.5f);
            Motore.Esegui(0.48f);
            Assert.InRange(pendolo.transform.eulerAngles.z, 0f, 15f);
            Motore.Esegui(0.5f);
            Assert.InRange(pendolo.transform.eulerAngles.z, 70f, 90.5f);
        }

        [Fact]
        public void LoShakerSiMuoveDaAttivoEUnOneShotFinisce()
        {
            GameObject telecamera = new GameObject("Telecamera");
            Shaker shaker = telecamera.AddComponent<Shaker>();
            shaker.intensita = 1f;
            shaker.intensitaCostante = 1f;
            shaker.tempoMovimento = 0.05f;
            shaker.curvaMovimento = AnimationCurve.Linear(0, 0, 1, 1);
            // A fixed seed makes the random shake offsets the same on every run.
            Random.InitState(3);

            shaker.Attiva();
            Motore.Esegui(0.5f);
            Assert.NotEqual(Vector3.zero, telecamera.transform.localPosition);

            shaker.Disattiva();
            // Switching off the continuous shake first leaves only the one-shot to move the
            // camera.
            shaker.OneShot(0.5f, 0.2f);
            Motore.Esegui(0.1f);
            // 0.1 s in, the one-shot is still listed. By 0.6 s it has been removed and the camera
            // is back at the origin.
            Assert.Single(shaker.listaOneShot);
            Motore.Esegui(0.5f);
            Assert.Empty(shaker.listaOneShot);
            Assert.Equal(Vector3.zero, telecamera.transform.localPosition);
        }

        [Fact]
        public void LoSquashStretchAllungaEIlOneShotDuraUnCiclo()
        {
            GameObject oggetto = new GameObject("Molla");
            SquashStretch squash = oggetto.AddComponent<SquashStretch>();
            squash.stretch = 0.2f;
            squash.velocita = 1f;
            squash.curva = AnimationCurve.Linear(0, 0, 1, 1);
            // The event's 2 s delay is longer than the single cycle checked below.
            squash.eventiAnimazione = new EventoAnimazione[] { new EventoAnimazione { tempoRitardo = 2f } };

            squash.PlayOneShot();
            // At 0.9 s the one-shot is still running and x lies between 1.1 and 1.2, which is near
            // the top of 1 + stretch (0.2) on a linear curve.
            Motore.Esegui(0.9f);
            Assert.True(squash.isPlaying);
            Assert.InRange(oggetto.transform.localScale.x, 1.1f, 1.2f);
            // By 1.2 s the one-shot has stopped, so a cycle at speed 1 ends between 0.9 s and 1.2
            // s.
            Motore.Esegui(0.3f);
            Assert.False(squash.isPlaying);
        }

        [Fact]
        public void SeguiConTutteLeAssiBloccateNonSegueELookAtSenzaBersaglioNonRicorre()
        {
            GameObject bersaglio = new GameObject("Bersaglio");
            GameObject ombra = new GameObject("Ombra");
            Segui segui = ombra.AddComponent<Segui>();
            segui.target = bersaglio.transform;
            // With x, y and z all locked, the follower must not move at all when the target moves.
            segui.bloccaAssi = new Segui.AssiBloccate { x = true, y = true, z = true };
            LookAt lookAt = new GameObject("Cartello").AddComponent<LookAt>();
            lookAt.guardaCamera = false;

            // The first step lets the components start before the target is moved to (3, 3, 3).
            Motore.Passo();
            bersaglio.transform.position = new Vector3(3, 3, 3);
            Motore.Passo();
            // Look is called directly with no target and with camera-facing off. The only check
            // for this call is that no errors are counted.
            lookAt.Look();

            Assert.Equal(Vector3.zero, ombra.transform.position);
            Assert.Equal(0, Motore.Errori);
        }
    }
}
