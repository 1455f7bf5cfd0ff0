/*
 * Checks the save store in a data folder chosen by hand: a plain value stays readable in its file,
 * an encrypted one with an encrypted file name hides its text, both read back with the same flags,
 * and a deleted key reads back as the type's default.
 */
using System.IO;
using Xunit;

namespace Gioco.Tests
{
    public class SaveManagerTest : TestMotore
    {
        [Fact]
        public void SalvaECaricaConESenzaCrittografia()
        {
            SaveManager.Inizializza(TipoPercorsoSalvataggio.Manuale, cartellaDati);

            // Salva returns the path of the file it wrote, and the asserts below read that file
            // directly.
            string inChiaro = SaveManager.Salva("record", 42, valoreCriptato: false);
            string criptato = SaveManager.Salva("nome", "Scalatore", valoreCriptato: true, nomeFileCriptato: true);

            Assert.Contains("42", File.ReadAllText(inChiaro));
            Assert.DoesNotContain("Scalatore", File.ReadAllText(criptato));
            Assert.Equal(42, SaveManager.Carica<int>("record", valoreCriptato: false));
            Assert.Equal("Scalatore", SaveManager.Carica<string>("nome", valoreCriptato: true, nomeFileCriptato: true));
            Assert.True(SaveManager.Cancella("record", nomeFileCriptato: false));
            // After Cancella the key is gone, so Carica<int> returns 0.
            Assert.Equal(0, SaveManager.Carica<int>("record", valoreCriptato: false));
        }

        [Fact]
        public void EsisteECancellaTrovanoLaChiaveSalvataConGliArgomentiDiSalva()
        {
            SaveManager.Inizializza(TipoPercorsoSalvataggio.Manuale, cartellaDati);
            // Called with only the key, so Esiste and Cancella must find the file using the same
            // default flags that Salva used.
            string file = SaveManager.Salva("partita", 7);

            Assert.True(SaveManager.Esiste("partita"));
            Assert.True(SaveManager.Cancella("partita"));
            Assert.False(File.Exists(file));
            Assert.False(SaveManager.Esiste("partita"));
        }
    }
}
