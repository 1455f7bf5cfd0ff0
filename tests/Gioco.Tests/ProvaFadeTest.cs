using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>
    /// The fade test component. STAGED (editor): LorrariaTween.Alpha(GameObject) must fade a UI graphic through its
    /// ElementoGrafico (today the Alfa tween reads a Renderer unless usaSharedMaterial is set).
    /// </summary>
    public class ProvaFadeTest : TestMotore
    {
        [Fact]
        public void LaProvaFadeRendeTrasparenteLImmagine()
        {
            GameObject go = new GameObject("Fade");
            Image immagine = go.AddComponent<Image>();
            ProvaFade prova = go.AddComponent<ProvaFade>();

            prova.Fade();
            Motore.Esegui(1f);

            Assert.Equal(0f, immagine.color.a, 3);
        }

    }
}
