/*
 * Encrypts and decrypts strings with AES in CBC mode with PKCS7 padding, using a key and IV built
 * from the same UTF-8 literals in both methods. Encrypt turns UTF-8 text into Base64 ciphertext
 * and Decrypt reverses it, so the two round-trip only while they share key, IV, mode and padding.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

public class EnUtil : MonoBehaviour
{

    void Start()
    {

    }

    ///<summary>
    ///AES加密算法
    ///</summary>
    ///<param name="toEncrypt">明文字符串</param>
    ///<returns>密文字符串</returns>
    public static string Encrypt(string toEncrypt)
    {
        // The UTF-8 byte length of the key literal sets the AES key size, which must be 16, 24 or
        // 32 bytes. The IV must be 16 bytes.
        byte[] keyArray = Encoding.UTF8.GetBytes("YOUR_AES_KEY_16B");
        byte[] iv = Encoding.UTF8.GetBytes("YOUR_AES_IV_16BY");
        byte[] toEncryptArray = Encoding.UTF8.GetBytes(toEncrypt);
        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.IV = iv;
        rDel.Mode = CipherMode.CBC;
        rDel.Padding = PaddingMode.PKCS7;
        ICryptoTransform cTransform = rDel.CreateEncryptor();
        // PKCS7 always adds padding, so a 5-byte input becomes 16 bytes and a 16-byte input
        // becomes 32 bytes before Base64 encoding.
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    ///<summary>
    ///AES解密算法
    ///</summary>
    ///<param name="toDecrypt">AES加密后的字符串</param>
    ///<returns>解密字符串</returns>
    public static string Decrypt(string toDecrypt)
    {
        byte[] keyArray = Encoding.UTF8.GetBytes("YOUR_AES_KEY_16B");
        byte[] iv = Encoding.UTF8.GetBytes("YOUR_AES_IV_16BY");
        // The input must be valid Base64 that decodes to a multiple of 16 bytes; otherwise
        // FromBase64String or the padding check in TransformFinalBlock throws.
        byte[] toDecryptArray = Convert.FromBase64String(toDecrypt);
        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.IV = iv;
        rDel.Mode = CipherMode.CBC;
        rDel.Padding = PaddingMode.PKCS7;
        ICryptoTransform cTransform = rDel.CreateDecryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
        return Encoding.UTF8.GetString(resultArray);
    }
}
