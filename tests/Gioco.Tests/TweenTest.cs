/*
 * Exercises the tween library on a renderer's material and a UI Image, and checks cancellation
 * when the target is destroyed during a delay. It also covers reuse of a reset tween, the preset
 * curves, disposal of material copies during a fade, and an exit transition cutting off a running
 * entrance. Each test builds objects, starts tweens or transitions, advances the engine loop by a
 * set time, then checks the state reached and the callbacks fired. Cubo gives every test a
 * renderer whose shared material starts as the "Cubo" resource, so a test can confirm the resource
 * itself is left untouched.
 */
using UnityEngine;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>
    /// The tween library on materials and graphic elements, its preset curves, and a transition's exit cutting
    /// its entrance short, run on the engine loop.
    /// </summary>
    public class TweenTest : TestMotore
    {
        /// <summary>
        /// Each call builds a new object. The renderer's shared material is the loaded "Cubo"
        /// resource, which a later fresh Resources.Load can be compared against.
        /// </summary>
        static MeshRenderer Cubo(string nome)
        {
            MeshRenderer renderer = new GameObject(nome).AddComponent<MeshRenderer>();
            renderer.sharedMaterial = Resources.Load<Material>("Cubo");
            return renderer;
        }

        [Fact]
        public void UnTweenDiColoreSulMaterialeLoPortaAlColoreELasciaStareLAsset()
        {
            MeshRenderer renderer = Cubo("Cubo");

            LorrariaTween.Colore(renderer, Color.red, 0.4f);
            Motore.Esegui(0.2f);
            Assert.InRange(renderer.sharedMaterial.color.g, 0.4f, 0.6f);
            Motore.Esegui(0.4f);

            Assert.Equal(Color.red, renderer.sharedMaterial.color);
            // The renderer now shows red while a fresh load of the asset is still white, so the
            // tween must have written to a material other than the asset.
            Assert.Equal(Color.white, Resources.Load<Material>("Cubo").color);
            Assert.Equal(0, Motore.Errori);
        }

        [Fact]
        public void UnTweenDiAlfaODiSaltoIlCuiOggettoVieneDistruttoDuranteIlDelaySiCancella()
        {
            MeshRenderer renderer = Cubo("Cubo");
            GameObject saltatore = new GameObject("Saltatore");
            bool cancellato = false, saltoCancellato = false;

            // Both tweens wait 0.2 s before starting, and their objects are destroyed before any
            // step runs. The tweens must therefore cancel instead of acting on destroyed objects,
            // and the cancel callbacks record that they did.
            LorrariaTween.Alpha(renderer, 0f, 0.3f).SetDelay(0.2f).SetOnCancel(() => cancellato = true);
            LorrariaTween.Salta(saltatore, Vector3.up).SetDelay(0.2f).SetOnCancel(() => saltoCancellato = true);
            Object.Destroy(renderer.gameObject);
            Object.Destroy(saltatore);
            Motore.Esegui(0.6f);

            Assert.True(cancellato);
            Assert.True(saltoCancellato);
            Assert.Equal(0, Motore.Errori);
        }

        [Fact]
        public void UnTweenRiusatoDopoIlResetNonToccaLElementoGraficoDelPrecedente()
        {
            UnityEngine.UI.Image immagine = new GameObject("Immagine").AddComponent<UnityEngine.UI.Image>();
            // Runs past its 0.1 s so the Image fade completes at alpha 0.5 before the instance is
            // reused.
            Tween tween = LorrariaTween.Alpha(immagine, 0.5f, 0.1f);
            Motore.Esegui(0.2f);

            // The same instance, reset, now fades a material on another object from 1 to 0.
            MeshRenderer renderer = Cubo("Cubo");
            // Reset must drop the Image target, or the second run would also fade the Image. The
            // fields below are then filled in by hand instead of through a LorrariaTween helper.
            tween.Reset();
            tween.tipoTween = Tween.TipoTween.Alfa;
            tween.gameObject = renderer.gameObject;
            tween.transform = renderer.transform;
            tween.tempo = 0.1f;
            tween.myMaterial = renderer.sharedMaterial;
            tween.curvaBezierMovimento = new CurvaBezier { puntoIniziale = Vector3.one, manigliaIniziale = Vector3.one, manigliaFinale = Vector3.zero };
            tween.PlayTween();
            Motore.Esegui(0.2f);

            // The Image keeps exactly the 0.5 alpha from the first run, to three decimals.
            Assert.Equal(0.5f, immagine.color.a, 3);
            Assert.Equal(0f, renderer.sharedMaterial.color.a, 3);
        }

        [Fact]
        public void LaCurvaLineareELineareELaLogaritmicaPartePiuRipida()
        {
            float lineare = 0f, logaritmica = 0f;

            // Both value tweens go from 0 to 1 over 1 s, and SetOnUpdate stores the latest
            // reported value in a local.
            LorrariaTween.Valore(new GameObject("Lineare"), 0f, 1f, 1f).SetCurvaAnimazione(TipoCurvaAnimazione.Lineare).SetOnUpdate((float valore) => lineare = valore);
            LorrariaTween.Valore(new GameObject("Logaritmica"), 0f, 1f, 1f).SetCurvaAnimazione(TipoCurvaAnimazione.Logaritmica).SetOnUpdate((float valore) => logaritmica = valore);
            Motore.Esegui(0.25f);

            // At 0.25 s of 1 s, the linear curve reports 0.25, to two decimals.
            Assert.Equal(0.25f, lineare, 2);
            // The logarithmic curve must already be past half at a quarter of the time, meaning it
            // climbs fastest at the start.
            Assert.True(logaritmica > 0.5f, "logaritmica a un quarto del tempo: " + logaritmica);
        }

        [Fact]
        public void UnaDissolvenzaSulRendererRilasciaLeCopieDelMaterialeCheSostituisce()
        {
            MeshRenderer renderer = Cubo("Cubo");

            // This fade targets the GameObject rather than the renderer.
            LorrariaTween.Alpha(renderer.gameObject, 0f, 0.3f);
            // After one step the renderer holds a replacement material, and the reference kept
            // here is checked after the fade ends.
            Motore.Passo();
            Material copiaDelPrimoFrame = renderer.sharedMaterial;
            Motore.Esegui(0.4f);

            Assert.Equal(0f, renderer.sharedMaterial.color.a, 3);
            // Unity's overloaded == returns true for a destroyed object, so this passes only if
            // the first-frame copy was destroyed once it was replaced.
            Assert.True(copiaDelPrimoFrame == null);
            Assert.False(Resources.Load<Material>("Cubo") == null);
        }

        [Fact]
        public void LUscitaDiUnOggettoSenzaElementoGraficoFermaLEntrataInCorso()
        {
            GameObject pannello = new GameObject("Pannello");
            Transizione transizione = pannello.AddComponent<Transizione>();
            transizione.statico = true;
            transizione.ENTRATA = transizione.USCITA = true;
            // The entrance lasts 1 s and the exit 0.2 s. Both use scale zero, and only the exit's
            // zero is where the panel ends.
            transizione.animazioneEntrata = new Transizione.AnimazioneCompleta { SCALA = true, scala = new Transizione.AnimazioneScala { scala = Vector3.zero, parametri = new ParametriAnimazione { durata = 1f } } };
            transizione.animazioneUscita = new Transizione.AnimazioneCompleta { SCALA = true, scala = new Transizione.AnimazioneScala { scala = Vector3.zero, parametri = new ParametriAnimazione { durata = 0.2f } } };
            bool apparso = false, scomparso = false;

            transizione.Appari(() => apparso = true);
            Motore.Esegui(0.1f);
            // At 0.1 s the 1 s entrance is still running when the exit starts.
            transizione.Scompari(() => scomparso = true);
            Motore.Esegui(1.2f);

            Assert.True(scomparso);
            // The entrance callback never fires because the exit stopped it, and the final zero
            // scale shows that the exit ran to its end.
            Assert.False(apparso);
            Assert.Equal(Vector3.zero, pannello.transform.localScale);
        }
    }
}
