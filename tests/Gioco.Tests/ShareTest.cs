/*
 * Builds the share pieces by hand and checks them. ShareManager records the match with its
 * recorder, and the polaroid opens on the recorded clip. When shared, the polaroid waits for the
 * GIF export and hands one file to sharing. The share canvas fills its icon, title, score and date
 * from the mode and numbers it is given.
 */
using System;
using System.IO;
using EasyMobile;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>Share: the match is recorded, the polaroid opens on its clip and shares the exported GIF; the share image is filled.</summary>
    public class ShareTest : TestMotore
    {
        /// <summary>
        /// Every object gets a RectTransform, so the UI components added to it sit in a layout
        /// rect.
        /// </summary>
        static T Nuovo<T>(string nome) where T : Component
        {
            return new GameObject(nome, typeof(RectTransform)).AddComponent<T>();
        }

        static PolaroidShare Polaroid()
        {
            // Built inactive, so all its references are set before its own startup runs.
            GameObject oggetto = new GameObject("Polaroid");
            oggetto.SetActive(false);
            PolaroidShare polaroid = oggetto.AddComponent<PolaroidShare>();
            polaroid.clipPlayer = Nuovo<ClipPlayerUI>("ClipPlayer");
            polaroid.spinnerLoading = new GameObject("Spinner");
            polaroid.bottone = Nuovo<Image>("BottoneShare").gameObject.AddComponent<Bottone>();
            polaroid.scrittaShare = Nuovo<Text>("ScrittaShare");
            polaroid.thumbnailLoading = Nuovo<RawImage>("Thumbnail");
            polaroid.coloreScrittaShareAttiva = Color.white;
            polaroid.coloreScrittaShareDisattiva = Color.grey;
            return polaroid;
        }

        [Fact]
        public void LaPolaroidSuonaLaPartitaECondivideLaGif()
        {
            ShareManager share = new GameObject("ShareManager").AddComponent<ShareManager>();
            share.recorderPartita = new GameObject("CameraGameplay").AddComponent<Recorder>();
            PolaroidShare polaroid = Polaroid();
            share.polaroidShare = polaroid;
            // One step lets the manager start before recording begins.
            Motore.Passo();

            share.IniziaRegistrazionePartita();
            Motore.Esegui(1f);
            polaroid.Apri();
            Assert.True(polaroid.gameObject.activeSelf);
            // After one second of recording the clip is ready: no spinner, and the share text in
            // its active colour.
            Assert.True(polaroid.isPronto);
            Assert.False(polaroid.spinnerLoading.activeSelf);
            Assert.Equal(Color.white, polaroid.scrittaShare.color);

            polaroid.Condividi();
            // Sharing clears isPronto while the export runs; the single shared file must begin
            // with the GIF89a signature.
            Assert.False(polaroid.isPronto);
            Assert.True(Motore.EseguiFinche(() => !share.isExportingGIF, 5f));
            string gif = Assert.Single(Sharing.Condivisioni);
            Assert.Equal("GIF89a", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(gif), 0, 6));
        }

        [Fact]
        public void LImmagineDaCondividereHaModalitaPunteggioEData()
        {
            CanvasSharePartita canvas = new GameObject("CanvasShare").AddComponent<CanvasSharePartita>();
            canvas.iconaArcade = Resources.Load<Sprite>("Icone/Arcade");
            canvas.scrittaTitolo = Nuovo<TextMeshProUGUI>("Titolo");
            canvas.ombraScrittaTitolo = Nuovo<TextMeshProUGUI>("OmbraTitolo");
            canvas.scrittaPunteggio = Nuovo<TextMeshProUGUI>("Punteggio");
            canvas.ombraScrittaPunteggio = Nuovo<TextMeshProUGUI>("OmbraPunteggio");
            canvas.icona = Nuovo<Image>("Icona");
            canvas.stringaMetri = ScriptableObject.CreateInstance<StringaTradotta>();
            canvas.stringaMetri.listaTraduzioni = new[] { new Traduzione { lingua = SystemLanguage.Italian, testo = "Metri" } };
            canvas.bollinoData = Nuovo<TextMeshProUGUI>("Bollino").gameObject.AddComponent<BollinoData>();
            // Twelve month names, Mese 1 to Mese 12, let the badge for the current month be
            // checked by number; for example, March shows Mese 3.
            canvas.bollinoData.nomiMesi = new StringaTradotta[12];
            for (int i = 0; i < 12; i++)
            {
                canvas.bollinoData.nomiMesi[i] = ScriptableObject.CreateInstance<StringaTradotta>();
                canvas.bollinoData.nomiMesi[i].listaTraduzioni = new[] { new Traduzione { lingua = SystemLanguage.Italian, testo = "Mese " + (i + 1) } };
            }

            canvas.Imposta(Modalita.Arcade, "Arcade", 120);

            Assert.Same(canvas.iconaArcade, canvas.icona.sprite);
            Assert.Equal("Arcade", canvas.ombraScrittaTitolo.text);
            // The score line is the translated word, then a space, then the number.
            Assert.Equal("Metri 120", canvas.scrittaPunteggio.text);
            Assert.Equal("Mese " + DateTime.Now.Month, canvas.bollinoData.GetComponent<TMP_Text>().text);
        }
    }
}
