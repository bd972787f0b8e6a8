using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The save file's encoding: AES with the game's fixed key and a fresh IV put before the data,
/// all in Base64. Decrypt.DecryptString reads it back.
/// </summary>
public static class Encrypt
{
    internal static readonly byte[] key = SHA256.HashData (Encoding.UTF8.GetBytes ("HexPods.PlayerSaveData"));

    public static string EncryptString (string text)
    {
        using (Aes aes = Aes.Create ()) {
            aes.Key = key;
            aes.GenerateIV ();
            byte[] data = aes.EncryptCbc (Encoding.UTF8.GetBytes (text), aes.IV);
            byte[] all = new byte[aes.IV.Length + data.Length];
            aes.IV.CopyTo (all, 0);
            data.CopyTo (all, aes.IV.Length);
            return Convert.ToBase64String (all);
        }
    }
}
