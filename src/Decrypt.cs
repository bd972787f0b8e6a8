using System;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// Reads back what Encrypt.EncryptString wrote. Text that is not such data throws
/// (FormatException or CryptographicException).
/// </summary>
public static class Decrypt
{
    public static string DecryptString (string encoded)
    {
        byte[] all = Convert.FromBase64String (encoded);
        using (Aes aes = Aes.Create ()) {
            aes.Key = Encrypt.key;
            byte[] iv = new byte[16];
            Array.Copy (all, iv, 16);
            return Encoding.UTF8.GetString (aes.DecryptCbc (new ReadOnlySpan<byte> (all, 16, all.Length - 16), iv));
        }
    }
}
