/*
 * Turns a text into AES-encrypted bytes and back. Both methods build the same 32-byte key by
 * hashing the key text's UTF-8 bytes with SHA-256. Encrypt writes its IV in front of the
 * ciphertext, and Decrypt reads it back from there.
 */
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encrypts the save as bytes with AES, the key taken from the hash of a text; the IV leads the bytes.
/// </summary>
public static class EncryptionHelper
{
    public static byte[] Encrypt(string testo, string chiave)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(chiave));
            // A fresh random IV on each call makes the same text encrypt to different bytes each
            // time, so the IV must travel with the data.
            aes.GenerateIV();

            using (ICryptoTransform cifratore = aes.CreateEncryptor())
            {
                byte[] dati = Encoding.UTF8.GetBytes(testo);
                byte[] cifrati = cifratore.TransformFinalBlock(dati, 0, dati.Length);

                byte[] risultato = new byte[aes.IV.Length + cifrati.Length];
                Buffer.BlockCopy(aes.IV, 0, risultato, 0, aes.IV.Length);
                Buffer.BlockCopy(cifrati, 0, risultato, aes.IV.Length, cifrati.Length);

                return risultato;
            }
        }
    }

    public static string Decrypt(byte[] dati, string chiave)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(chiave));

            // AES blocks are 128 bits, so the first 16 bytes are taken as the IV; input shorter
            // than that makes BlockCopy throw.
            byte[] iv = new byte[aes.BlockSize / 8];
            Buffer.BlockCopy(dati, 0, iv, 0, iv.Length);
            aes.IV = iv;

            using (ICryptoTransform decifratore = aes.CreateDecryptor())
            {
                return Encoding.UTF8.GetString(decifratore.TransformFinalBlock(dati, iv.Length, dati.Length - iv.Length));
            }
        }
    }
}
