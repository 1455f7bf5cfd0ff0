/*
 * Exercises the editor and performance tools one component at a time on bare game objects,
 * stepping the simulated engine with chosen frame durations. The falloff, curve, importer, time
 * scale and skinned mesh tests check outputs, or that no error was logged. The FPS tuner and
 * dynamic resolution tests hold the frame rate at fixed values and check which threshold events
 * fire and where the render scale settles.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using NaughtyAttributes.Editor;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>
    /// The editor tools (falloff texture to PNG, curve inspector, importer, time scale, the test components) and
    /// the performance tools (FPS tuner, dynamic resolution).
    /// </summary>
    public class StrumentiEditorTest : TestMotore
    {
        [Fact]
        public void IlFalloffGeneratorSalvaIlGradienteDellaCurvaInPng()
        {
            FalloffGenerator generatore = new GameObject("Falloff").AddComponent<FalloffGenerator>();
            generatore.curva = CurvaAnimazione.Lineare();
            generatore.risoluzione = new Vector2Int(8, 2);
            // A fresh folder name under the data path keeps runs apart, and finally removes the
            // folder even when an assert fails.
            generatore.cartellaSalvataggio = "ProvaFalloff" + Guid.NewGuid().ToString("N");
            generatore.nomeImmagine = "Gradiente";
            string cartella = Path.Combine(Application.dataPath, generatore.cartellaSalvataggio);
            try
            {
                generatore.Salva();

                byte[] png = File.ReadAllBytes(Path.Combine(cartella, "Gradiente.png"));
                Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
                // A linear curve drawn over an 8 by 2 texture: red is 0 in column 0 and rises from
                // left to right, so column 7 is brighter than column 4.
                Assert.Equal(0f, generatore.texture.GetPixel(0, 1).r, 3);
                Assert.True(generatore.texture.GetPixel(7, 1).r > generatore.texture.GetPixel(4, 1).r);
            }
            finally
            {
                if (Directory.Exists(cartella)) Directory.Delete(cartella, true);
            }
        }

        [Fact]
        public void LEditorDiCurveCaricaUnaCurvaPreimpostataELaStampa()
        {
            CurvaAnimazioneEditor editorCurve = new GameObject("Curve").AddComponent<CurvaAnimazioneEditor>();
            editorCurve.curvaAnimazione = TipoCurvaAnimazione.Pulse;

            editorCurve.CaricaCurva();
            // Stampa is private, so it is invoked through reflection; the Pulse preset reaches 1.2
            // at time 0.2 and has four keys.
            typeof(CurvaAnimazioneEditor).GetMethod("Stampa", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editorCurve, null);

            Assert.Equal(1.2f, editorCurve.curva.Evaluate(0.2f), 3);
            Assert.Equal(4, editorCurve.keyframesCurva.Length);
            Assert.Equal(0.2f, editorCurve.keyframesCurva[1].time);
        }

        [Fact]
        public void LAvvioCaricaGliScriptEDLImporterSalvaIPercorsiDelFramework()
        {
            // The importer type is looked up by name in the game's assembly and read through its
            // static fields, which Prepara fills with the package path joined to each subfolder.
            Type importer = typeof(FalloffGenerator).Assembly.GetType("LorrariaImporter");

            Avvio.Scena.Prepara();

            Assert.Equal(Path.Combine(NaughtyAttributesLocator.GetPackagePath(), "account/framework"), importer.GetField("percorsoFramework").GetValue(null));
            Assert.Equal(Path.Combine(NaughtyAttributesLocator.GetPackagePath(), "account/Scripts"), importer.GetField("cartellaScripts").GetValue(null));
        }

        [Fact]
        public void LaScalaDelTempoFaCorrereIlTempoDiGioco()
        {
            ModificaTimeScale modifica = new GameObject("TimeScale").AddComponent<ModificaTimeScale>();

            modifica.ImpostaScalaTempo(2f);
            Motore.Esegui(1f);

            // A time scale of 2 over one second of frames gives about 2 seconds of game time.
            Assert.Equal(2f, Time.time, 1);
        }

        [Fact]
        public void LaProvaSkinnedMeshStampaLaMeshDelBersaglio()
        {
            GameObject bersaglio = new GameObject("Bersaglio");
            GameObject mesh = new GameObject("Mesh");
            mesh.transform.SetParent(bersaglio.transform);
            mesh.AddComponent<SkinnedMeshRenderer>().sharedMaterials = new[] { Resources.Load<Material>("Pelle") };
            GameObject go = new GameObject("Prova");
            // Kept inactive until target is set, so its startup finds the target; the check is
            // only that one step logs no error.
            go.SetActive(false);
            go.AddComponent<ProvaSkinnedMesh>().target = bersaglio;

            go.SetActive(true);
            Motore.Passo();

            Assert.Equal(0, Motore.Errori);
        }

        [Fact]
        public void IlTunerChiamaGliEventiSoloQuandoGliFpsAttraversanoUnaSoglia()
        {
            List<string> chiamati = new List<string>();
            FpsPerformanceTuner.EventoFPS Evento(int soglia)
            {
                var evento = new FpsPerformanceTuner.EventoFPS { sogliaFPS = soglia, eventoSottoFPS = new UnityEvent(), eventoSopraFPS = new UnityEvent() };
                evento.eventoSottoFPS.AddListener(() => chiamati.Add("sotto" + soglia));
                evento.eventoSopraFPS.AddListener(() => chiamati.Add("sopra" + soglia));
                return evento;
            }
            FpsPerformanceTuner tuner = new GameObject("Tuner").AddComponent<FpsPerformanceTuner>();
            tuner.frequenzaInvocazioneEventi = 0.1f;
            tuner.listaEventi = new[] { Evento(50), Evento(30) };
            // OnValidate is called by hand to prepare the event list as the editor would.
            tuner.OnValidate();

            // Frames of 1/64 s give 64 fps, above both 50 and 30, which fires sopra30 then
            // sopra50. At 40 fps only 50 is crossed downward, and at 16 fps 30 is crossed too.
            // Back at 64 fps both are crossed upward again, and the band ends at 50.
            Motore.DurataFrame = 1f / 64f;
            Motore.Passo();
            tuner.Attiva();
            Motore.Esegui(0.5f);
            Motore.DurataFrame = 1f / 40f;
            Motore.Esegui(0.5f);
            Motore.DurataFrame = 1f / 16f;
            Motore.Esegui(0.5f);
            Motore.DurataFrame = 1f / 64f;
            Motore.Esegui(0.5f);

            Assert.Equal(new[] { "sopra30", "sopra50", "sotto50", "sotto30", "sopra30", "sopra50" }, chiamati);
            Assert.Equal(50, tuner.fasciaAttuale);
        }

        [Fact]
        public void LaRisoluzioneDinamicaSegueGliFpsConLaScalaDiRendering()
        {
            UniversalRenderPipelineAsset pipeline = ScriptableObject.CreateInstance<UniversalRenderPipelineAsset>();
            GameObject go = new GameObject("Risoluzione");
            go.SetActive(false);
            RisoluzioneDinamica risoluzione = go.AddComponent<RisoluzioneDinamica>();
            risoluzione.intervalloAggiornamento = 5;
            risoluzione.fpsDesiderati = 30;
            risoluzione.stepAggiustamentoRisoluzione = 0.1f;
            risoluzione.risoluzioneMinima = 0.5f;
            // The pipeline asset is put into a private field before activation, so the component
            // adjusts this asset and not the project default.
            typeof(RisoluzioneDinamica).GetField("impostazioniRenderPipeline", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(risoluzione, pipeline);
            go.SetActive(true);

            // At 16 fps, under the 30 target, the scale drops in steps of 0.1 and stops at the 0.5
            // minimum; at 64 fps it climbs back and stops at 1.
            Motore.DurataFrame = 1f / 16f;
            Motore.Esegui(5f);
            Assert.Equal(0.5f, pipeline.renderScale, 3);

            Motore.DurataFrame = 1f / 64f;
            Motore.Esegui(5f);
            Assert.Equal(1f, pipeline.renderScale, 3);
        }

        [Fact]
        public void NellaPrimaScenaIFrameLentiPassanoLaScalaDiRenderingAllaRisoluzioneDinamica()
        {
            Avvio.Scena.Prepara();
            Avvio.Scena.CostruisciPrimaScena();
            UniversalRenderPipelineAsset pipeline = (UniversalRenderPipelineAsset)UnityEngine.Rendering.GraphicsSettings.defaultRenderPipeline;
            // Five seconds at the default frame length leave the scale at 1; fifteen seconds at 16
            // fps bring it down to 0.5.
            Motore.Esegui(5f);
            Assert.Equal(1f, pipeline.renderScale);

            Motore.DurataFrame = 1f / 16f;
            Motore.Esegui(15f);

            Assert.Equal(0.5f, pipeline.renderScale, 3);
        }
    }
}
