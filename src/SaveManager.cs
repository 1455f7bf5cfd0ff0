using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using UnityEngine;

#if UNITY_EDITOR
[UnityEditor.InitializeOnLoad]
#endif
public static class SaveManager
{
    public static string cartellaSalvataggio = "SaveData";
    public static string estensione = "AID";

    private static string percorso;

    private static bool inizializzato = false;

    private const string chiaveCrittografia = "CHANGE_ME_SAVE_KEY";

    [Serializable]
    private class Contenitore<T>
    {
        public T valore;
    }

    public static void Inizializza(TipoPercorsoSalvataggio percorsoSalvataggio = TipoPercorsoSalvataggio.Automatico, string percorsoManuale = null)
    {
        if (percorsoSalvataggio == TipoPercorsoSalvataggio.Automatico)
        {
            percorso = Application.persistentDataPath.Substring(0, Application.persistentDataPath.LastIndexOf("/"));
        }
        else
        if (percorsoSalvataggio == TipoPercorsoSalvataggio.CartellaProgetto)
        {
            percorso = Directory.GetCurrentDirectory();
        }
        else
        if (percorsoSalvataggio == TipoPercorsoSalvataggio.Desktop)
        {
            percorso = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        }
        else
        if (percorsoSalvataggio == TipoPercorsoSalvataggio.SullaSD)
        {
            percorso = Application.persistentDataPath;
        }
        else
        if (percorsoSalvataggio == TipoPercorsoSalvataggio.Manuale)
        {
            percorso = percorsoManuale;
        }

        inizializzato = true;
    }

    public static string PrendiPercorsoSalvataggio()
    {
        if (!inizializzato)
            Inizializza();

        return percorso;
    }

    public static string Salva<T>(string chiave, T valore, bool valoreCriptato = true, bool nomeFileCriptato = false)
    {
        string testo = JsonUtility.ToJson(new Contenitore<T> { valore = valore });

        if (valoreCriptato)
            testo = Cripta(testo);

        string file = PrendiPercorsoFile(chiave, nomeFileCriptato);
        File.WriteAllText(file, testo);

        return file;
    }

    public static T Carica<T>(string chiave, bool valoreCriptato = true, bool nomeFileCriptato = false)
    {
        string file = PrendiPercorsoFile(chiave, nomeFileCriptato);

        if (!File.Exists(file))
            return default(T);

        string testo = File.ReadAllText(file);

        if (valoreCriptato)
            testo = Decripta(testo);

        Contenitore<T> contenitore = JsonUtility.FromJson<Contenitore<T>>(testo);

        return contenitore != null ? contenitore.valore : default(T);
    }

    public static bool Esiste(string chiave, bool criptato = false)
    {
        return File.Exists(PrendiPercorsoFile(chiave, criptato));
    }

    public static bool Cancella(string chiave, bool nomeFileCriptato = false)
    {
        string file = PrendiPercorsoFile(chiave, nomeFileCriptato);

        if (!File.Exists(file))
            return false;

        File.Delete(file);
        return true;
    }

    public static void CancellaTutto()
    {
        //Cancello singoli file
        string[] files = Directory.GetFiles(GetDataPath());
        foreach (string str in files)
        {
            File.Delete(str);
        }
    }

    public static string GetDataPath()
    {
        string cartella = Path.Combine(PrendiPercorsoSalvataggio(), cartellaSalvataggio);

        if (!Directory.Exists(cartella))
            Directory.CreateDirectory(cartella);

        return cartella;
    }

    private static string PrendiPercorsoFile(string chiave, bool nomeFileCriptato)
    {
        string nome = nomeFileCriptato ? Hash(chiave) : chiave;
        return Path.Combine(GetDataPath(), nome + "." + estensione);
    }

    private static string Hash(string testo)
    {
        using (SHA256 sha = SHA256.Create())
        {
            byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(testo));
            StringBuilder sb = new StringBuilder();
            foreach (byte b in hash)
                sb.Append(b.ToString("x2"));
            return sb.ToString();
        }
    }

    private static byte[] PrendiChiave()
    {
        using (SHA256 sha = SHA256.Create())
        {
            return sha.ComputeHash(Encoding.UTF8.GetBytes(chiaveCrittografia));
        }
    }

    private static string Cripta(string testo)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = PrendiChiave();
            aes.GenerateIV();

            using (ICryptoTransform cifratore = aes.CreateEncryptor())
            {
                byte[] dati = Encoding.UTF8.GetBytes(testo);
                byte[] cifrati = cifratore.TransformFinalBlock(dati, 0, dati.Length);

                byte[] risultato = new byte[aes.IV.Length + cifrati.Length];
                Buffer.BlockCopy(aes.IV, 0, risultato, 0, aes.IV.Length);
                Buffer.BlockCopy(cifrati, 0, risultato, aes.IV.Length, cifrati.Length);

                return Convert.ToBase64String(risultato);
            }
        }
    }

    private static string Decripta(string testo)
    {
        byte[] dati = Convert.FromBase64String(testo);

        using (Aes aes = Aes.Create())
        {
            aes.Key = PrendiChiave();

            byte[] iv = new byte[aes.BlockSize / 8];
            Buffer.BlockCopy(dati, 0, iv, 0, iv.Length);
            aes.IV = iv;

            using (ICryptoTransform decifratore = aes.CreateDecryptor())
            {
                byte[] chiari = decifratore.TransformFinalBlock(dati, iv.Length, dati.Length - iv.Length);
                return Encoding.UTF8.GetString(chiari);
            }
        }
    }

    static SaveManager()
    {
        Inizializza();
    }
}
