// Stand-in for the maker's download-counting endpoint (a PHP file on the maker's server, which can't be had): an HTTP
// listener on this machine that takes the POST field "downloadsNuovo" (an install's id), keeps the distinct ids in a
// file, one a line, and answers with how many it holds; a request without the field gets 400.
// Usage: dotnet run --project stubs/ContatoreDownload -- [port, 8642 by default] [file, downloads.txt by default]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace ContatoreDownload
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int porta = args.Length > 0 ? int.Parse(args[0]) : 8642;
            string file = args.Length > 1 ? args[1] : "downloads.txt";
            var ascoltatore = new HttpListener();
            ascoltatore.Prefixes.Add("http://127.0.0.1:" + porta + "/");
            ascoltatore.Start();
            Console.WriteLine("Download counter on http://127.0.0.1:" + porta + "/, ids in " + Path.GetFullPath(file));
            while (true)
            {
                HttpListenerContext contesto = ascoltatore.GetContext();
                string corpo;
                using (var lettore = new StreamReader(contesto.Request.InputStream)) corpo = lettore.ReadToEnd();
                string id = Campo(corpo, "downloadsNuovo");
                string risposta;
                if (contesto.Request.HttpMethod != "POST" || string.IsNullOrEmpty(id))
                {
                    contesto.Response.StatusCode = 400;
                    risposta = "downloadsNuovo missing";
                }
                else
                {
                    List<string> ids = File.Exists(file) ? File.ReadAllLines(file).ToList() : new List<string>();
                    if (!ids.Contains(id))
                    {
                        File.AppendAllText(file, id + "\n");
                        ids.Add(id);
                    }
                    risposta = ids.Count.ToString();
                }
                Console.WriteLine(contesto.Request.HttpMethod + " " + (id ?? "-") + " -> " + risposta);
                byte[] dati = Encoding.UTF8.GetBytes(risposta);
                contesto.Response.OutputStream.Write(dati, 0, dati.Length);
                contesto.Response.Close();
            }
        }

        /// <summary>A field of a url-encoded form, or null.</summary>
        static string Campo(string modulo, string nome)
        {
            foreach (string coppia in modulo.Split('&'))
            {
                string[] parti = coppia.Split('=', 2);
                if (parti.Length == 2 && Uri.UnescapeDataString(parti[0].Replace('+', ' ')) == nome) return Uri.UnescapeDataString(parti[1].Replace('+', ' '));
            }
            return null;
        }
    }
}
