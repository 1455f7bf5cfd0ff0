/*
 * Serves a local HTTP endpoint, points the download counter at it through an environment variable
 * and starts the game twice. It expects one request, from the first start only, and one download
 * recorded in the save.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Avvio;
using UnityEngine;
using Xunit;

namespace Gioco.Tests
{
    public class DownloadCounterTest : TestMotore
    {
        public override void Dispose()
        {
            // Clearing the variable keeps later tests in the process from reading the closed
            // endpoint.
            Environment.SetEnvironmentVariable(Scena.VariabileContatoreDownload, null);
            base.Dispose();
        }

        [Fact]
        public void IlPrimoAvvioContaIlDownloadEIlSecondoNonInviaNulla()
        {
            // Port 0 lets the system pick a free port, which the HTTP listener takes once the TCP
            // listener has released it.
            var l = new TcpListener(IPAddress.Loopback, 0); l.Start(); int porta = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
            using var ascoltatore = new HttpListener();
            ascoltatore.Prefixes.Add("http://127.0.0.1:" + porta + "/");
            ascoltatore.Start();
            int richieste = 0;
            // Each request is counted and answered by closing the response, and then the listener
            // waits for the next one.
            void Rispondi() => ascoltatore.GetContextAsync().ContinueWith(t => { richieste++; t.Result.Response.Close(); Rispondi(); });
            Rispondi();
            Environment.SetEnvironmentVariable(Scena.VariabileContatoreDownload, "http://127.0.0.1:" + porta + "/");

            Controller controller = null;
            for (int avvio = 0; avvio < 2; avvio++)
            {
                Motore.Azzera();
                Scena.Prepara();
                controller = Scena.CostruisciPrimaScena();
                // Each start must mark the download as saved within three seconds, then runs two
                // seconds more so any request has time to leave.
                Assert.True(Motore.EseguiFinche(() => controller.salvataggio.downSalvato, 3f));
                Motore.Esegui(2f);
                Motore.Esci();
            }
            // Time for a request of the second start, had there been one, to arrive.
            System.Threading.Thread.Sleep(300);
            Assert.Equal(1, richieste);
            Assert.Equal(1, controller.salvataggio.downloadsTotali);
        }
    }
}
