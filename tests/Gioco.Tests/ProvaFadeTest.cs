using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>
    /// The fade test component: its fade takes the UI image it sits on to transparent.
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
