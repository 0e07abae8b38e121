/*
 * Converts a string to Base64 DES ciphertext and back. The UTF-8 bytes of the key's first 8
 * characters serve as both the DES key and the IV, so both directions need keys that share those 8
 * characters.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class PGText
{
    public static string EncryptDES(string encryptString, string encryptKey)
    {
        // Substring throws for a key shorter than 8 characters, and this method does not catch it.
        byte[] rgbKey = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
        byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
        using (DES des = DES.Create())
        {
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, des.CreateEncryptor(rgbKey, rgbKey), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            cStream.FlushFinalBlock();
            return Convert.ToBase64String(mStream.ToArray());
        }
    }

    public static string DecryptDES(string decryptString, string decryptKey)
    {
        // Any failure, such as bad Base64, a short key or wrong padding, makes this method return
        // decryptString unchanged instead of throwing.
        try
        {
            byte[] rgbKey = Encoding.UTF8.GetBytes(decryptKey.Substring(0, 8));
            byte[] inputByteArray = Convert.FromBase64String(decryptString);
            using (DES des = DES.Create())
            {
                MemoryStream mStream = new MemoryStream();
                CryptoStream cStream = new CryptoStream(mStream, des.CreateDecryptor(rgbKey, rgbKey), CryptoStreamMode.Write);
                cStream.Write(inputByteArray, 0, inputByteArray.Length);
                cStream.FlushFinalBlock();
                return Encoding.UTF8.GetString(mStream.ToArray());
            }
        }
        catch (Exception)
        {
            return decryptString;
        }
    }
}
