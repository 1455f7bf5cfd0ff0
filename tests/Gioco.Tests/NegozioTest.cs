using UnityEngine;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>
    /// The shop: the species shop (MenuShop.2) and the hand's description block of the collections.
    /// </summary>
    public class NegozioTest : TestMotore
    {
        static MenuShop NegozioSpecie(float reponti, float denaroso)
        {
            GameObject oggetto = new GameObject("NegozioSpecie");
            oggetto.SetActive(false);
            new GameObject("Vista").AddComponent<Transizione>().transform.SetParent(oggetto.transform);
            GestioneSoldi soldi = oggetto.AddComponent<GestioneSoldi>();
            soldi.Reponti = reponti;
            soldi.Denaroso = denaroso;
            MenuShop negozio = oggetto.AddComponent<MenuShop>();
            negozio.clessidra = oggetto.AddComponent<Clessidra>();
            oggetto.SetActive(true);
            return negozio;
        }

        [Fact]
        public void UnaSpecieSiCompraUnaVoltaConLeDueBorseEPoiVieneRifiutata()
        {
            MenuShop negozio = NegozioSpecie(30f, 50f);

            negozio.IlDenaro2(60f);
            Motore.Esegui(0.2f);
            Assert.True(GestioneSoldi.INSTANCE.LiMieLeggi[(int)EVAS.Raxador]);
            Assert.IsType<SingoloRaxador>(Assert.Single(negozio.clessidra.specie));
            Assert.Equal(0f, GestioneSoldi.INSTANCE.Reponti);
            Assert.Equal(20f, GestioneSoldi.INSTANCE.Denaroso);

            negozio.IlDenaro2(10f);
            Motore.Esegui(0.2f);
            Assert.Single(negozio.clessidra.specie);
            Assert.Equal(20f, GestioneSoldi.INSTANCE.Denaroso);
        }

        [Fact]
        public void SenzaSoldiBastantiLaSpecieNonArriva()
        {
            MenuShop negozio = NegozioSpecie(10f, 10f);

            negozio.IlDenaro4(21f);
            Motore.Esegui(0.2f);
            Assert.Empty(negozio.clessidra.specie);
            Assert.False(GestioneSoldi.INSTANCE.LiMieLeggi[(int)EVAS.Motendon]);
            Assert.Equal(20f, GestioneSoldi.INSTANCE.Reponti + GestioneSoldi.INSTANCE.Denaroso);
        }
    }
}
