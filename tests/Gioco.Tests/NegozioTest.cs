/*
 * Starts the game up to the menu, opens the shop and buys species by clicking the buttons found
 * under Specie by enum name. Compra clicks at a fixed point and waits, so each purchase settles
 * before the next one. The test checks both purses after two purchases. Buying Singorum again, or
 * Tarmaker, must change neither the species list nor Denaroso, and no errors may be logged.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>
    /// The species shop (MenuShop.Specie) in the shop the start's menu scene holds: its buttons buy the species with the two
    /// purses of GestioneSoldi.
    /// </summary>
    public class NegozioTest : TestMotore
    {
        static void Compra(MenuShop negozio, EVAS specie)
        {
            Assert.True(EventSystem.Clicca(negozio.transform.Find("Specie/" + specie).gameObject, new Vector2(540, 900), 0));
            Motore.Esegui(0.2f);
        }

        [Fact]
        public void DueSpecieSiCompranoConLeDueBorseUnaGiaComprataOTroppoCaraVieneRifiutata()
        {
            AvviaFinoAlMenu(out _);
            Motore.Esegui(0.2f);
            MenuShop negozio = RuotaCollezioniTest.Apri<MenuShop>(TipoMenu.Shop);

            Compra(negozio, EVAS.Singorum);
            Compra(negozio, EVAS.Raxador);
            Assert.Equal(new[] { typeof(Uber), typeof(SingoloRaxador) }, negozio.clessidra.specie.Select(s => s.GetType()));
            Assert.Equal(0f, GestioneSoldi.INSTANCE.Reponti);
            Assert.Equal(50f, GestioneSoldi.INSTANCE.Denaroso);

            Compra(negozio, EVAS.Singorum);
            Compra(negozio, EVAS.Tarmaker);
            Assert.Equal(2, negozio.clessidra.specie.Count);
            // LiMieLeggi is indexed by the enum value and stays false for the refused species.
            Assert.False(GestioneSoldi.INSTANCE.LiMieLeggi[(int)EVAS.Tarmaker]);
            Assert.Equal(50f, GestioneSoldi.INSTANCE.Denaroso);
            Assert.Equal(0, Motore.Errori);
        }
    }
}
