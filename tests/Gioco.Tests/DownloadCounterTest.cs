using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

namespace Gioco.Tests
{
    public class DownloadCounterTest : TestMotore
    {
        [Fact]
        public void IlNuovoUtenteVieneContatoUnaVoltaSola()
        {
            var l = new TcpListener(IPAddress.Loopback, 0); l.Start(); int porta = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
            using var ascoltatore = new HttpListener();
            ascoltatore.Prefixes.Add("http://127.0.0.1:" + porta + "/");
            ascoltatore.Start();
            int richieste = 0;
            void Rispondi() => ascoltatore.GetContextAsync().ContinueWith(t => { richieste++; t.Result.Response.Close(); Rispondi(); });
            Rispondi();

            Controller controller = new GameObject("Controller").AddComponent<Controller>();
            controller.enabled = false;
            controller.salvataggio = new Controller.SalvataggioClimbTheLadder();
            for (int avvio = 0; avvio < 2; avvio++)
            {
                DownloadCounter contatore = new GameObject("DownloadCounter").AddComponent<DownloadCounter>();
                contatore.urlFilePHP = "http://127.0.0.1:" + porta + "/";
                Motore.Esegui(2f);
            }
            Assert.Equal(1, richieste);
            Assert.True(controller.salvataggio.downSalvato);
            Assert.Equal(1, controller.salvataggio.downloadsTotali);
        }
    }
}
