/*
 * Builds a dialog and a loader by hand from bare GameObjects, wires their text fields to child
 * TextMeshProUGUI components, and checks them under a forced language. The dialog test fills a
 * DatiModale with translation assets, opens the dialog and clicks its yes button, whose listener
 * records the answer and closes the dialog. The loader test gives the loader every translation
 * whose name starts with Loader_, then checks that two calls to AppariLoader each show a
 * translated tip and that the two tips differ.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>Dialogs show the translation of their data and answer through their yes button; the loader shows a translated tip.</summary>
    public class ModaleLoaderTest : TestMotore
    {
        /// <summary>
        /// Adds a child that has a RectTransform, so UI components such as TextMeshProUGUI and
        /// Image sit under the UI parent. It returns the component added to that child.
        /// </summary>
        static T Figlio<T>(GameObject padre, string nome) where T : Component
        {
            var go = new GameObject(nome, typeof(RectTransform));
            go.transform.SetParent(padre.transform);
            return go.AddComponent<T>();
        }

        [Fact]
        public void LaModaleMostraITestiERispondeSi()
        {
            // Fixing the language to English is what makes the expected texts below the English
            // translations of the loaded assets.
            new GameObject("Lingua").AddComponent<SimulaLinguaggio>().lingua = SystemLanguage.English;
            var go = new GameObject("Modale", typeof(RectTransform));
            // The dialog starts inactive. The last assert expects it inactive again once Chiudi
            // has run from the yes listener.
            go.SetActive(false);
            Modale modale = go.AddComponent<Modale>();
            modale.scrittaTitolo = Figlio<TextMeshProUGUI>(go, "Titolo");
            modale.scrittaSottotitolo = Figlio<TextMeshProUGUI>(go, "Sottotitolo");
            modale.scrittaBottoneSi = Figlio<TextMeshProUGUI>(go, "Si");
            modale.scrittaBottoneNo = Figlio<TextMeshProUGUI>(go, "No");
            modale.iconaSi = Figlio<Image>(go, "IconaSi");
            // The button goes on the yes text's own object, so the click on si.gameObject reaches
            // it. Attiva and AttivaInterazione are called before the click.
            Bottone si = modale.scrittaBottoneSi.gameObject.AddComponent<Bottone>();
            si.Attiva();
            si.AttivaInterazione();
            bool risposta = false;
            si.callback.onTap.AddRuntimeListener(() => { risposta = true; modale.Chiudi(); });

            DatiModale dati = ScriptableObject.CreateInstance<DatiModale>();
            dati.titolo = Resources.Load<StringaTradotta>("Traduzioni/MenuOptions");
            dati.sottotitolo = Resources.Load<StringaTradotta>("Traduzioni/ToastEsci");
            dati.si = Resources.Load<StringaTradotta>("Traduzioni/MenuStory");
            dati.no = Resources.Load<StringaTradotta>("Traduzioni/MenuArcade");
            modale.ImpostaModale(dati);
            modale.Apri();
            Motore.Passo();
            Assert.Equal("Options", modale.scrittaTitolo.text);
            Assert.Equal("Press back again to quit", modale.scrittaSottotitolo.text);
            Assert.Equal("Story", modale.scrittaBottoneSi.text);

            EventSystem.Clicca(si.gameObject, Vector2.zero);
            Assert.True(risposta);
            Assert.False(go.activeSelf);
        }

        [Fact]
        public void IlLoaderMostraUnConsiglioTradotto()
        {
            new GameObject("Lingua").AddComponent<SimulaLinguaggio>().lingua = SystemLanguage.Italian;
            var go = new GameObject("Loader");
            Loader loader = go.AddComponent<Loader>();
            // Only assets whose name carries the Loader_ prefix become tips. The first assert
            // checks the shown text against their translations.
            loader.frasiLoader = Resources.LoadAll<StringaTradotta>("Traduzioni").Where(s => s.name.StartsWith("Loader_")).ToArray();
            loader.scrittaFraseLoader = Figlio<TextMeshProUGUI>(go, "Frase");
            var schermo = new GameObject("Schermo");
            schermo.transform.SetParent(go.transform);
            loader.transizione = schermo.AddComponent<Transizione>();
            Motore.Passo();
            loader.AppariLoader();
            string prima = loader.scrittaFraseLoader.text;
            Assert.Contains(prima, loader.frasiLoader.Select(s => s.GetStringaTradotta()));
            // The second call must show a different tip from the first, so at least two Loader_
            // assets must exist for this test to pass.
            loader.AppariLoader();
            Assert.NotEqual(prima, loader.scrittaFraseLoader.text);
        }
    }
}
