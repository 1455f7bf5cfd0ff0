/*
 * Checks NetworkManager.CaricaValore against a local HTTP listener. The first test serves a single
 * request on a free loopback port, records the posted body and answers ok. The second test posts
 * to a free port where nothing listens. Both run the engine until a callback has fired or five
 * seconds have passed.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

namespace Gioco.Tests
{
    public class NetworkManagerTest : TestMotore
    {
        static int PortaLibera()
        {
            // Port 0 makes the system pick a free port. The TCP listener is stopped at once so the
            // HTTP listener can bind to that port.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int porta = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return porta;
        }

        [Fact]
        public void CaricaValoreInviaIlFormDalloScriptPadre()
        {
            int porta = PortaLibera();
            using var ascoltatore = new HttpListener();
            ascoltatore.Prefixes.Add("http://127.0.0.1:" + porta + "/");
            ascoltatore.Start();
            string ricevuto = null;
            // The request is handled in a task continuation, which reads the body and writes ok
            // back. The success callback must then deliver ok unchanged.
            ascoltatore.GetContextAsync().ContinueWith(t =>
            {
                using (var lettore = new StreamReader(t.Result.Request.InputStream)) ricevuto = lettore.ReadToEnd();
                byte[] ok = System.Text.Encoding.UTF8.GetBytes("ok");
                t.Result.Response.OutputStream.Write(ok, 0, ok.Length);
                t.Result.Response.Close();
            });

            var rete = new NetworkManager(new GameObject("Rete").AddComponent<ApriLinkUrl>());
            string risposta = null;
            rete.CaricaValore("http://127.0.0.1:" + porta + "/", "42", (string r) => risposta = r, (string e) => risposta = "errore " + e);
            Motore.EseguiFinche(() => risposta != null, 5f);

            Assert.Equal("ok", risposta);
            // The value 42 must arrive form-encoded under the key valore.
            Assert.Equal("valore=42", ricevuto);
        }

        [Fact]
        public void UnPostSenzaRispostaChiamaIlFallimento()
        {
            var rete = new NetworkManager(new GameObject("Rete").AddComponent<ApriLinkUrl>());
            string successo = null, fallimento = null;
            // No listener sits on this port, so only the failure callback may fire, with a
            // non-empty message, and isCaricandoValore must be false afterwards.
            rete.CaricaValore("http://127.0.0.1:" + PortaLibera() + "/", "42", (string r) => successo = r, (string e) => fallimento = e);
            Motore.EseguiFinche(() => successo != null || fallimento != null, 5f);

            Assert.Null(successo);
            Assert.False(string.IsNullOrEmpty(fallimento));
            Assert.False(rete.isCaricandoValore);
        }
    }
}
