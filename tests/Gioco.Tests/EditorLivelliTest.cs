/*
 * Sets up a level editor outside any scene, with one Spooky setting asset registered in the asset
 * database and empty containers for rungs and scenery. The tests then drive it through its buttons
 * and check the scene objects and the files it writes. xUnit builds a new instance for each test,
 * so every test gets its own editor and asset. The arcade test instead starts the real menu and
 * uses the editor found there. Level files are written under temporary folders and read back
 * either as JSON or through Resources, the way the game loads them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEditor;
using UnityEngine;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>
    /// The level editor: the setting preview, the rungs under its cursor, the random level, the maximum score and
    /// the level file it saves, loads and deletes, which the game loads through Resources; the arcade scene's editor
    /// loading a level and creating another with its score.
    /// </summary>
    public class EditorLivelliTest : TestMotore
    {
        [Fact]
        public void NellArcadeLEditorCaricaUnLivelloENeCreaUnAltroColSuoPunteggio()
        {
            Motore.Azzera(); // the editor this class builds outside a scene goes: this test uses the arcade scene's
            ControllerMenu controllerMenu = AvviaFinoAlMenu(out _);
            Motore.Esegui(0.2f);
            MenuMain main = (MenuMain)controllerMenu.PrendiMenu(TipoMenu.Main);
            // The main menu's carousel is scrolled to the card whose destination is Arcade, and
            // that card is tapped.
            ScorriETocca(main.carosello, main.datiSchedeCarosello.FindIndex(d => d.destinazione == TipoMenu.Arcade));
            Motore.Esegui(1f);
            // The Play button of the arcade menu opens the scene that holds the editor, which then
            // has five seconds to appear.
            Assert.True(UnityEngine.EventSystems.EventSystem.Clicca(controllerMenu.PrendiMenu(TipoMenu.Arcade).transform.Find("Play").gameObject, Vector2.zero));
            Assert.True(Motore.EseguiFinche(() => UnityEngine.Object.FindObjectOfType<EditorLivelli>() != null, 5f));
            Motore.Esegui(1f);
            EditorLivelli editor = UnityEngine.Object.FindObjectOfType<EditorLivelli>();
            // Saves go to a Livelli folder beside the data folder.
            string cartella = Path.Combine(Path.GetDirectoryName(cartellaDati), "Livelli");
            editor.percorsoSalvataggio = cartella + "/";

            editor.nomeLivello = "Caricato";
            editor.BottoneSalvaLivello();
            string caricato = File.ReadAllText(Path.Combine(cartella, "Caricato.json"));
            editor.livelloDaCaricare = ScriptableObject.CreateInstance<Livello>();
            editor.livelloDaCaricare.name = "Caricato";
            editor.CaricaTuttiAssetAmbientazione();
            // Loading the saved level back rebuilds one flying object in its container.
            editor.BottoneCaricaLivello();
            Assert.Equal(1, editor.containerOggettiVolanti.childCount);

            editor.nomeLivello = "Creato";
            editor.CreaLivello();
            Livello creato = ScriptableObject.CreateInstance<Livello>().CaricaLivello(Path.Combine(cartella, "Creato.json"));
            Assert.True(creato.GetPunteggioMassimo() > 0);
            // Creating a new level gives it a positive maximum score and leaves the loaded level's
            // file exactly as it was.
            Assert.Equal(caricato, File.ReadAllText(Path.Combine(cartella, "Caricato.json")));
        }

        EditorLivelli editor;
        AssetAmbientazione spooky;

        /// <summary>
        /// Runs before each test. Spooky has no flying objects, one base prefab, a red-over-blue
        /// sky and a green tint; registering it at its asset path lets
        /// CaricaTuttiAssetAmbientazione find it.
        /// </summary>
        public EditorLivelliTest()
        {
            spooky = ScriptableObject.CreateInstance<AssetAmbientazione>();
            spooky.ambientazione = Ambientazione.Spooky;
            spooky.oggettiVolanti = new GameObject[0];
            spooky.oggettiAllaBase = Motore.NuovoPrefab("Base");
            spooky.coloreCielo = new ColoreCielo { coloreInAlto = Color.red, coloreInBasso = Color.blue };
            spooky.tintaUberMaterial = Color.green;
            AssetDatabase.Registra("Assets/Ambientazioni/Spooky.asset", spooky);

            // The level controller only lends its rung heights to the editor: it stays off, as in the editor scene.
            GameObject controller = new GameObject("ControllerLivello");
            controller.SetActive(false);

            editor = new GameObject("EditorLivelli").AddComponent<EditorLivelli>();
            // The editor takes its rung heights from this controller: with a base height of 5,
            // rung i sits at 5 + i × Costanti.distanzaPioliY.
            editor.controllerLivello = controller.AddComponent<ControllerLivello>();
            editor.controllerLivello.altezzaVeraBase = 5f;
            editor.controllerLivello.altezzaBase = 5f;
            editor.containerPioli = new GameObject("Pioli").transform;
            editor.asteLaterali = new GameObject("Aste").transform;
            editor.traguardo = new GameObject("Traguardo").transform;
            editor.containerOggettiVolanti = new GameObject("Volanti").transform;
            editor.containerOggettiAllaBase = new GameObject("Base").transform;
            editor.containerOggettiAncoratiAlGiocatore = new GameObject("Ancorati").transform;
            editor.containerOggettiPermanenti = new GameObject("Permanenti").transform;
            editor.containerOggettiTunnel = new Transform[0];
            editor.materialeCielo = Resources.Load<Material>("Cielo");
            editor.materialeUber = Resources.Load<Material>("Uber");
            GameObject prefab = Motore.NuovoPrefab("Piolo");
            // The only rung prefab carries a Piolo, so placed rungs can be read back as rungs.
            prefab.AddComponent<Piolo>();
            editor.prefabPioli = new[] { prefab };
            // Only climbing is allowed, and the saved level must keep this setting.
            editor.mosseConsentite = new DatiMosseConsentite { saliAttivo = true };
            // Rungs created by hand are normal unless a test changes this.
            editor.datiPioloDaCreare = new DatiPiolo { tipo = TipoPiolo.Normale };
            editor.CaricaTuttiAssetAmbientazione();
        }

        [Fact]
        public void CambiareAmbientazioneCostruisceLoScenarioUnaVoltaEColoraCieloETinta()
        {
            editor.ambientazione = spooky;

            // Building the scenery adds one base object; the sky and tint colours are checked only
            // after a step.
            editor.CambiaAmbientazione();

            Assert.Equal(1, editor.containerOggettiAllaBase.childCount);
            Motore.Passo();
            // The top sky colour goes to _ColoreEstremita and the bottom one to _ColoreCentro.
            Assert.Equal(Color.red, editor.materialeCielo.GetColor("_ColoreEstremita"));
            Assert.Equal(Color.blue, editor.materialeCielo.GetColor("_ColoreCentro"));
            Assert.Equal(Color.green, editor.materialeUber.GetColor("_Tint"));
        }

        [Fact]
        public void IlTestDiCambioAmbientazioneLaDaAlControllerEAllEditor()
        {
            TestCambioDiAmbientazione test = new GameObject("Test").AddComponent<TestCambioDiAmbientazione>();
            test.editorLivelli = editor;
            test.controllerLivello = editor.controllerLivello;
            test.ambientazioneScelta = Ambientazione.Spooky;

            test.CambiaAmbientazione();

            // The editor receives the very asset registered for Spooky, while the level controller
            // receives only the enum value.
            Assert.Same(spooky, editor.ambientazione);
            Assert.Equal(Ambientazione.Spooky, editor.controllerLivello.ambientazioneDaUsare);
            Assert.Equal(1, editor.containerOggettiAllaBase.childCount);
        }

        [Fact]
        public void IlCursoreCreaPioliSullaScalaECancellaIlPrecedenteOQuelloSelezionato()
        {
            editor.numeroPioli = 10;
            // Each pass creates a rung at the cursor and moves the cursor on, so rungs 0 to 3
            // exist and the cursor ends at 4.
            for (int i = 0; i < 4; i++)
            {
                editor.CreaPioloManualmente();
                editor.Avanza();
            }
            Assert.Equal(4, editor.cursore);
            // Rung 2 sits two spacings above the base height of 5.
            Assert.Equal(5f + 2 * Costanti.distanzaPioliY, editor.PrendiPiolo(2).transform.position.y);

            // Deleting the previous rung removes rung 3 and moves the cursor back to 3.
            editor.CancellaPrecedente();

            Assert.Equal(3, editor.cursore);
            Assert.Null(editor.PrendiPiolo(3));
            Assert.NotNull(editor.PrendiPiolo(2));

            // Moving back to 2, selecting it and deleting it leaves rungs 0 and 1.
            editor.Indietreggia();
            editor.SelezionaPiolo();
            editor.CancellaPioloSelezionato();

            Assert.Null(editor.PrendiPiolo(2));
            Assert.NotNull(editor.PrendiPiolo(1));
            Assert.Equal(2, editor.containerPioli.childCount);

            // The selected rung goes alone: the one after it stays.
            editor.PosizionaCursore(0);
            editor.SelezionaPiolo();
            editor.CancellaPioloSelezionato();
            Assert.Null(editor.PrendiPiolo(0));
            Assert.NotNull(editor.PrendiPiolo(1));
            Assert.Equal(0, Motore.Errori);
        }

        [Fact]
        public void IlLivelloCasualeMetteIPioliDelBloccoECancellarloLiToglie()
        {
            editor.numeroPioli = 20;
            // With a density of 6, 50% half rungs and 50% electrified rungs, the 20-rung ladder
            // must get 3 of each.
            editor.CambiaDescrizioneBloccoDaGenerare(new DescrizioneBlocco { densita = 6, percentualePioliMezzo = 50, percentualePioliElettrizzati = 50 });

            BloccoLivello blocco = editor.GeneraLivelloCasuale();

            Piolo[] pioli = editor.containerPioli.GetComponentsInChildren<Piolo>();
            Assert.Equal(3, pioli.Count(p => p.IsMezzo()));
            Assert.Equal(3, pioli.Count(p => p.IsElettrico()));
            // The generated block spans the whole ladder, from index 0 to 19.
            Assert.Equal(0, blocco.indiceIniziale);
            Assert.Equal(19, blocco.indiceFinale);

            editor.CancellaBloccoLivello(blocco);

            Assert.Equal(0, editor.containerPioli.childCount);
        }

        [Fact]
        public void UnBloccoSenzaPioliLasciaIlLivelloComEra()
        {
            editor.numeroPioli = 10;
            editor.CreaPioloManualmente();
            // A density of zero gives no block: the call returns null, logs one error, and the
            // hand-made rung 0 stays.
            editor.CambiaDescrizioneBloccoDaGenerare(new DescrizioneBlocco { densita = 0, percentualePioliMezzo = 100 });

            Assert.Null(editor.GeneraLivelloCasuale());

            Assert.Equal(1, Motore.Errori);
            Assert.NotNull(editor.PrendiPiolo(0));
        }

        [Fact]
        public void IlLivelloSalvatoSiCaricaNelGiocoConIlPunteggioMassimoEPoiSiCancella()
        {
            // Each run gets a new folder name under the Resources folder, so Resources.Load finds
            // the level and runs don't collide.
            string nomeCartella = "Asset_Livelli_Prova" + Guid.NewGuid().ToString("N");
            string cartella = Path.Combine(Resources.Cartella, nomeCartella);
            try
            {
                editor.percorsoSalvataggio = cartella + "/";
                editor.nomeLivello = "Livello_Prova";
                editor.ambientazione = spooky;
                editor.numeroPioli = 5;
                editor.datiPioloDaCreare = new DatiPiolo { tipo = TipoPiolo.Razzo };
                // A rocket rung at cursor 3 on a five-rung ladder; the other four rungs are saved
                // as normal.
                editor.cursore = 3;
                editor.CreaPioloManualmente();

                editor.BottoneSalvaLivello();

                Livello livello = Resources.Load<Livello>(nomeCartella + "/Livello_Prova");
                Assert.Equal(Ambientazione.Spooky, livello.ambientazione);
                Assert.Equal(new[] { TipoPiolo.Normale, TipoPiolo.Normale, TipoPiolo.Normale, TipoPiolo.Razzo, TipoPiolo.Normale }, livello.mappa.Select(d => d.tipo));
                Assert.True(livello.mosseConsentite.saliAttivo);

                editor.livelloDaCaricare = livello;
                // Computing the maximum score rewrites the saved JSON, which then reads 4.
                editor.CalcolaPunteggioMassimo();
                Livello riletto = ScriptableObject.CreateInstance<Livello>();
                JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(cartella, "Livello_Prova.json")), riletto);
                Assert.Equal(4, riletto.GetPunteggioMassimo());

                editor.containerPioli.DestroyChildren();
                // A step lets the destroyed rungs go before loading, and setting numeroPioli to 0
                // shows that the count of 5 comes from the file.
                Motore.Passo();
                editor.numeroPioli = 0;
                editor.BottoneCaricaLivello();
                Assert.Equal(5, editor.numeroPioli);
                Assert.True(editor.PrendiPiolo(3).IsRazzo());

                editor.BottoneCancellaLivello();
                Assert.False(File.Exists(Path.Combine(cartella, "Livello_Prova.json")));
            }
            finally
            {
                // The temporary folder is removed even if a check fails.
                if (Directory.Exists(cartella)) Directory.Delete(cartella, true);
            }
        }
    }
}
