using Avvio;
using UnityEngine;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>
    /// The setting's look: the level the start loads applies its setting's asset, skybox and sky colours.
    /// </summary>
    public class AmbientazioneTest : TestMotore
    {
        [Fact]
        public void IlLivelloApplicaIlCieloDellaSuaAmbientazione()
        {
            Scena.Prepara();
            Controller controller = Scena.CostruisciPrimaScena();
            controller.impostazioniDebug.saltaIntroAStoria = true;
            Assert.True(Motore.EseguiFinche(() => GameObject.Find("ControllerLivello") != null, 5f));
            Motore.Esegui(0.1f);

            AssetAmbientazione asset = Ambientazione.Cielo.PrendiAsset();
            Assert.NotNull(asset.materiale);
            Assert.Same(asset.materiale, RenderSettings.skybox);
            Assert.Equal(asset.coloreCielo.coloreInBasso, RenderSettings.skybox.GetColor("_GradientBottom"));
            Assert.Equal(asset.coloreCielo.coloreInAlto, RenderSettings.skybox.GetColor("_GradientTop"));
            // The top colour, set last, gives the ambient sky at 35% of its channels.
            Assert.Equal(asset.coloreCielo.coloreInAlto.g * 0.35f, RenderSettings.ambientSkyColor.g, 3);
            Assert.Equal(0, Motore.Errori);
        }
    }
}
