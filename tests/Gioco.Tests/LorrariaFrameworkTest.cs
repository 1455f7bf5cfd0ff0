/*
 * Exercises the LorrariaFramework helpers, one group per test. The groups are list and array
 * shifting, vector and modulo helpers, random points in boxes and spheres, and renderer colour and
 * alpha. They also cover save strings and date strings, conditions read from members by name, and
 * asynchronous scene loading. Each test builds its inputs inline and compares them with values
 * worked out by hand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Gioco.Tests
{
    public class LorrariaFrameworkTest : TestMotore
    {
        /// <summary>
        /// A target for ControllaCondizione with a true field, a false field, a property and a
        /// method, so each kind of member is read by its name.
        /// </summary>
        public class Condizioni
        {
            public bool attivo = true;
            public bool spento;
            public bool Pronto { get { return true; } }
            public bool ControllaVisibile() { return false; }
        }

        [Fact]
        public void ShiftDellaListaComeQuelloDellArray()
        {
            // For all four combinations of loop and indietreggia, a List must shift exactly as an
            // array of the same letters does.
            foreach (bool loop in new[] { false, true })
                foreach (bool indietreggia in new[] { false, true })
                {
                    var array = new[] { 'a', 'b', 'c', 'd' };
                    var lista = array.ToList();
                    array.Shift(loop, indietreggia);
                    lista.Shift(loop, indietreggia);
                    Assert.Equal(new string(array), new string(lista.ToArray()));
                }

            var ultimoInTesta = new[] { 'a', 'b', 'c', 'd' }.ToList();
            // With no arguments the last element moves to the front, so abcd becomes dabc.
            ultimoInTesta.Shift();
            Assert.Equal("dabc", new string(ultimoInTesta.ToArray()));
        }

        [Fact]
        public void VettoriENumeri()
        {
            // Without an axis, AzzeraAsse zeroes Z; with Asse.X it zeroes X.
            Assert.Equal(new Vector3(1, 2, 0), new Vector3(1, 2, 3).AzzeraAsse());
            Assert.Equal(new Vector3(0, 2, 3), new Vector3(1, 2, 3).AzzeraAsse(Asse.X));
            // 7 mod 5 is 2 and 5.5 mod 1 is 0.5, both compared to four decimals.
            Assert.Equal(2f, 7f.Modulo(5f), 4);
            Assert.Equal(0.5f, 5.5f.Modulo(1f), 4);

            Vector3 uno = new Vector3(1, 5, 0), due = new Vector3(2, 0, 3);
            // uno is (1,5,0) and due is (2,0,3). due has the larger X (2 > 1) and the smaller Y (0
            // < 5), while uno has the larger Y.
            Assert.Equal(due, LorrariaFramework.PrendiPosizioneConCoordinataMaggiore(uno, due, Asse.X));
            Assert.Equal(due, LorrariaFramework.PrendiPosizioneConCoordinataMinore(uno, due, Asse.Y));
            Assert.Equal(uno, LorrariaFramework.PrendiPosizioneConCoordinataMaggioreY(uno, due));
        }

        [Fact]
        public void PosizioniCasualiInBoxESfera()
        {
            // A fixed seed makes the random draws repeat the same way on every run.
            UnityEngine.Random.InitState(3);
            // The box is given by two corners: X from 10 to 12, Y from -1 to 1, Z from 100 to 101.
            var box = new Box { tipoBox = Box.TipoBox.Vertici, verticeAngoloUno = new Vector3(10, -1, 100), verticeAngoloDue = new Vector3(12, 1, 101) };
            for (int i = 0; i < 50; i++)
            {
                Vector3 p = LorrariaFramework.RandomInsideBox(box);
                Assert.True(p.IsInside(box), p.ToString());
                // The four-number overload is checked against a coordinate box with X up to 1 and
                // Y from 5 to 6; xMinima is not set.
                Assert.True(LorrariaFramework.RandomInsideBox(0, 1, 5, 6).IsInside(new Box { tipoBox = Box.TipoBox.Coordinate, xMassima = 1, yMinima = 5, yMassima = 6 }));
            }
            // ClampBox pulls (20,0,50) onto the box: X comes down to 12, Z goes up to 100, and Y
            // is already inside.
            Assert.Equal(new Vector3(12, 0, 100), new Vector3(20, 0, 50).ClampBox(box));

            var sfera = new Sfera { origineSfera = new Vector3(0, 50, 0), raggioSfera = 2 };
            Assert.True(LorrariaFramework.RandomInsideSphere(sfera).IsInside(sfera));
            // A point on the sphere lies at the radius of 2 from the centre, checked to three
            // decimals.
            Assert.Equal(2f, Vector3.Distance(LorrariaFramework.RandomOnSphere(sfera), sfera.origineSfera), 3);

            // Asks for four points, with 0.5 as the second argument; the array must have four
            // entries, all inside the box.
            Vector3[] distanti = LorrariaFramework.RandomInsideBox(4, 0.5f, box);
            Assert.Equal(4, distanti.Length);
            Assert.All(distanti, p => Assert.True(p.IsInside(box)));

            // An excluded sphere that covers the whole box: the attempts run out and a point of the box comes back.
            Assert.True(LorrariaFramework.RandomInsideBox(new Vector3(11, 0, 100.5f), 10f, box).IsInside(box));
        }

        [Fact]
        public void ColoreEAlfaSuiRenderer()
        {
            var renderer = new GameObject("Sasso").AddComponent<MeshRenderer>();
            var condiviso = new Material((Shader)null);
            renderer.sharedMaterial = condiviso;

            // SetColore and SetAlpha change the renderer's own material. The shared one, checked
            // below, keeps white in _Color.
            renderer.SetColore(Color.red);
            renderer.SetAlpha(0.25f);

            Assert.Equal(new Color(1, 0, 0, 0.25f), renderer.sharedMaterial.GetColore());
            // GetAlpha returns one value per material, and there is only one here.
            Assert.Equal(new[] { 0.25f }, renderer.GetAlpha());
            Assert.Equal(Color.white, condiviso.GetColor("_Color"));

            var muro = new GameObject("Muro").AddComponent<MeshRenderer>();
            muro.sharedMaterial = condiviso;
            // With istanziaNuovoMaterial false, the shared material itself is changed and stays
            // assigned, so every renderer that uses it sees alpha 0.5.
            muro.SetAlpha(0.5f, istanziaNuovoMaterial: false);
            Assert.Same(condiviso, muro.sharedMaterial);
            Assert.Equal(0.5f, condiviso.GetColor("_Color").a);
        }

        [Fact]
        public void PacchettiDiSalvataggioEDate()
        {
            var valore = new Vector3(1, 2, 3);
            // Round trip through the default form of ConvertiInStringa. The unencrypted form below
            // keeps the key readable and still converts back.
            Assert.Equal(valore, LorrariaFramework.ConvertiInOggetto<Vector3>(LorrariaFramework.ConvertiInStringa("posizione", valore)));
            string inChiaro = LorrariaFramework.ConvertiInStringa("posizione", valore, criptato: false);
            Assert.Contains("posizione", inChiaro);
            Assert.Equal(valore, LorrariaFramework.ConvertiInOggetto<Vector3>(inChiaro));

            var istante = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
            // Dates survive a round trip through ToStringa. With orario false, only the date part
            // comes back.
            Assert.Equal(istante, istante.ToStringa().ToDateTime());
            Assert.Equal(istante.Date, istante.ToStringa(orario: false).ToDateTime());
        }

        [Fact]
        public void CondizioniLetteDaCampiProprietaEMetodi()
        {
            var oggetto = new Condizioni();
            // The syntax is name:value, with && and || joining terms and != for inequality.
            Assert.True(LorrariaFramework.ControllaCondizione("attivo:true", oggetto));
            Assert.False(LorrariaFramework.ControllaCondizione("spento:true", oggetto));
            Assert.True(LorrariaFramework.ControllaCondizione("attivo:true&&Pronto:true", oggetto));
            // ControllaVisibile returns false, so the && fails even though attivo holds.
            Assert.False(LorrariaFramework.ControllaCondizione("attivo:true&&ControllaVisibile:true", oggetto));
            Assert.True(LorrariaFramework.ControllaCondizione("spento:true||Pronto:true", oggetto));
            // spento is false, so != true holds.
            Assert.True(LorrariaFramework.ControllaCondizione("spento!=true", oggetto));
        }

        [Fact]
        public void CaricaScenaAsyncAttivaLaScena()
        {
            bool costruita = false;
            // The scene's builder flips costruita, which shows when the scene is actually built.
            SceneManager.RegistraScena("Livello", () => costruita = true);
            var chiamante = new GameObject("Chiamante").AddComponent<PoolSystem>();
            chiamante.onStart = false;
            // The caller is passed to CaricaScenaAsync and is kept across scene loads.
            UnityEngine.Object.DontDestroyOnLoad(chiamante.gameObject);
            var avanzamenti = new List<float>();
            bool caricata = false;

            // With these arguments the load completes without building the scene; costruita stays
            // false until AttivaScena.
            var caricatore = LorrariaFramework.CaricaScenaAsync("Livello", chiamante, false, false, () => caricata = true, avanzamenti.Add);
            Motore.EseguiFinche(() => caricatore.ScenaCaricata, 2);

            Assert.True(caricata);
            // The last progress value reported is 1.
            Assert.Equal(1f, avanzamenti.Last());
            Assert.False(costruita);

            bool attivata = false;
            // Activation builds the scene, calls its callback within 0.1 s and makes Livello the
            // active scene.
            caricatore.AttivaScena(() => attivata = true);
            Motore.Esegui(0.1f);
            Assert.True(attivata && costruita);
            Assert.Equal("Livello", SceneManager.GetActiveScene().name);
        }
    }
}
