/*
 * Encrypts a string with DES in the provider's default CBC mode and PKCS7 padding, using the same
 * eight key bytes as both key and IV. The result is returned as uppercase hex. Text becomes bytes
 * through Encoding.Default on both sides, so decryption matches only where the default encoding is
 * the same.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// DES加密与解密
/// </summary>
public class MD5Tool
{
    static string key = "CHANGEME";

    /// <summary>  
    /// 加密  
    /// </summary>  
    /// <param name="pToEncrypt">待加密明文</param>  
    /// <returns>加密后的字符串</returns>  
    public static string Md5Encrypt_Key(string pToEncrypt)
    {
        using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
        {
            byte[] inputByteArray = Encoding.Default.GetBytes(pToEncrypt);

            // DES needs exactly an 8-byte key; a wrong length returns this message in place of
            // ciphertext instead of throwing.
            if (key.Length != 8) return "key必须为8位";
            des.Key = Encoding.ASCII.GetBytes(key);
            des.IV = Encoding.ASCII.GetBytes(key);

            using (ICryptoTransform encryptor = des.CreateEncryptor())
            using (MemoryStream ms = new MemoryStream())
            {
                CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                // Writes the padded last block; for example, a 5-byte input pads to 8 bytes and
                // gives 16 hex characters.
                cs.FlushFinalBlock();

                StringBuilder ret = new StringBuilder();
                foreach (byte b in ms.ToArray())
                {
                    ret.AppendFormat("{0:X2}", b);
                }
                return ret.ToString();
            }
        }
    }


    /// <summary>  
    /// 解密  
    /// </summary>  
    /// <param name="pToDecrypt">待解密密文</param>  
    /// <returns>解密后的字符串</returns>  
    public static string Md5Decrypt(string pToDecrypt)
    {
        using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
        {
            // Each pair of hex characters becomes one byte, so "4F" gives 79; an odd trailing
            // character is ignored, and non-hex text makes Convert throw FormatException.
            byte[] inputByteArray = new byte[pToDecrypt.Length / 2];

            for (int x = 0; x < pToDecrypt.Length / 2; x++)
            {
                int i = (Convert.ToInt32(pToDecrypt.Substring(x * 2, 2), 16));
                inputByteArray[x] = (byte)i;
            }

            des.Key = Encoding.ASCII.GetBytes(key);
            des.IV = Encoding.ASCII.GetBytes(key);
            using (ICryptoTransform decryptor = des.CreateDecryptor())
            using (MemoryStream ms = new MemoryStream())
            {
                CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                try
                {
                    cs.FlushFinalBlock();
                }
                catch (Exception)
                {
                    // Padding that doesn't check out after decryption, as with a different key or
                    // altered input, returns this message instead of throwing.
                    return "无效秘钥";
                }
                return Encoding.Default.GetString(ms.ToArray());
            }
        }
    }

}
