using Avvio;
using UnityEngine;
using UnityEngine.SceneManagement;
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

        [Fact]
        public void IlLivelloDaAProtagonistiEIostruzziIMaterialiDellaSuaAmbientazione()
        {
            Material[] prot = { new Material((Shader)null), new Material((Shader)null) };
            Material[] iostr = { new Material((Shader)null), new Material((Shader)null) };
            MeshRenderer[] sfere = new MeshRenderer[2], corpi = new MeshRenderer[2];
            // The setting lists two materials of each kind; the level scene holds two protagonists (indexes 0 and 1)
            // and two obstacles.
            SceneManager.sceneLoaded += (scena, modo) =>
            {
                if (GameObject.Find("ControllerLivello") == null || sfere[0] != null) return;
                Ambientazione.Cielo.PrendiAsset().materialiProtagonista = prot;
                Ambientazione.Cielo.PrendiAsset().materialiIostruzzo = iostr;
                for (int i = 0; i < 2; i++)
                {
                    GameObject protagonista = new GameObject("Protagonista" + i) { tag = Costanti.TAG_PROTAGONISTA };
                    protagonista.AddComponent<Protagonista>().Indice = i;
                    GameObject sfera = new GameObject(Costanti.NOME_SFERA + i);
                    sfera.transform.SetParent(protagonista.transform, false);
                    sfere[i] = sfera.AddComponent<MeshRenderer>();
                    GameObject iostruzzo = new GameObject("Iostruzzo" + i) { tag = Costanti.TAG_IOSTRUZZO };
                    GameObject corpo = new GameObject("Corpo");
                    corpo.transform.SetParent(iostruzzo.transform, false);
                    corpi[i] = corpo.AddComponent<MeshRenderer>();
                }
            };
            Scena.Prepara();
            Controller controller = Scena.CostruisciPrimaScena();
            controller.impostazioniDebug.saltaIntroAStoria = true;
            Assert.True(Motore.EseguiFinche(() => GameObject.Find("ControllerLivello") != null, 5f));
            Motore.Esegui(0.1f);

            // Each protagonist's sphere has the material of its index; each obstacle has them all, one a slot.
            Assert.Same(prot[0], sfere[0].sharedMaterial);
            Assert.Same(prot[1], sfere[1].sharedMaterial);
            foreach (MeshRenderer corpo in corpi) Assert.Equal(iostr, corpo.sharedMaterials);
            Assert.Equal(0, Motore.Errori);
        }
    }
}
