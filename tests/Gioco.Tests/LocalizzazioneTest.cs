/*
 * Checks the text that each language gets from translated strings. The first test loads the
 * ToastEsci asset from Resources and switches the language on a single SimulaLinguaggio, reading
 * the string again after each switch. The second test builds a StringaTradotta in code with one
 * English entry and lets Traduzione_UI apply it on the first frame.
 */
using TMPro;
using UnityEngine.UI;
using UnityEngine;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>Localisation: a translated string follows the language SimulaLinguaggio sets (else the device's) and falls back to Italian; Traduzione_UI writes it through Scritta.</summary>
    public class LocalizzazioneTest : TestMotore
    {
        [Fact]
        public void LaStringaSegueLaLinguaSimulataERicadeSullItaliano()
        {
            StringaTradotta stringa = Resources.Load<StringaTradotta>("Traduzioni/ToastEsci");
            var simula = new GameObject("Lingua").AddComponent<SimulaLinguaggio>();
            simula.lingua = SystemLanguage.English;
            Assert.Equal("Press back again to quit", stringa.GetStringaTradotta());
            simula.lingua = SystemLanguage.German;
            // German gets the Italian text, which is the fallback.
            Assert.Equal("Premi di nuovo indietro per uscire", stringa.GetStringaTradotta());
        }

        [Fact]
        public void TraduzioneUIScriveNelTestoTMPConLaSuaDimensione()
        {
            new GameObject("Lingua").AddComponent<SimulaLinguaggio>().lingua = SystemLanguage.English;
            var go = new GameObject("Titolo");
            TextMeshProUGUI testo = go.AddComponent<TextMeshProUGUI>();
            testo.fontSize = 30;
            go.AddComponent<Scritta>();
            // A legacy Text sits next to the TextMeshPro one; only the TMP text is checked.
            go.AddComponent<Text>();
            StringaTradotta stringa = ScriptableObject.CreateInstance<StringaTradotta>();
            // resize 42 replaces the font size of 30 set above.
            stringa.listaTraduzioni = new[] { new Traduzione { lingua = SystemLanguage.English, testo = "Options", resize = 42 } };
            Traduzione_UI traduzione = go.AddComponent<Traduzione_UI>();
            traduzione.usaStringaGlobale = true;
            traduzione.assetTraduzione = stringa;
            // One frame lets Traduzione_UI start and write the text.
            Motore.Passo();
            Assert.Equal("Options", testo.text);
            Assert.Equal(42, testo.fontSize);
        }
    }
}
