/*
 * Static string helpers: DES encryption and decryption as Base64 text, and MD5 hex digests of 32
 * and 16 characters. The DES pair keys on the first eight characters of the key, encoded as UTF-8,
 * with Keys as the IV, so text encrypted with one key decrypts with any key sharing those eight
 * characters. Both DES methods return their input unchanged if anything throws, such as a key
 * under eight characters or one whose first eight characters encode to more than eight bytes.
 */
using System;

#region Directives
using System.IO;
using System.Security.Cryptography;
using System.Text;
#endregion

public class StringEncryption
{
    #region Constructors
    /// <summary>
    /// Constructor for the StringEncryption class
    /// </summary>
    public StringEncryption() { }
    #endregion

    #region Fields & Methods
    /// <summary>
    /// Shared IV for both DES methods; decryption only matches encryption while both use the same
    /// array.
    /// </summary>
    private static byte[] Keys = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

    /// <summary>
    /// Encript string
    /// </summary>
    /// <param name="encryptString">encrypt string</param>
    /// <param name="encryptKey">encrypt key</param>
    /// <returns>encrypted string</returns>
    public static string EncryptDES(string encryptString, string encryptKey)
    {
        try
        {
            byte[] rbKey = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
            byte[] rbIV = Keys;
            byte[] rbData = Encoding.UTF8.GetBytes(encryptString);
            DESCryptoServiceProvider dESCryptoService = new DESCryptoServiceProvider();
            MemoryStream memoryStream = new MemoryStream();
            // Uses the provider's default CBC mode with PKCS7 padding, so output fills whole
            // 8-byte blocks; e.g. 5 bytes of text become 8 bytes, which is 12 Base64 characters.
            CryptoStream cryptoStream = new CryptoStream(memoryStream, dESCryptoService.CreateEncryptor(rbKey, rbIV), CryptoStreamMode.Write);
            cryptoStream.Write(rbData, 0, rbData.Length);
            // Writes the padded final block; the output is incomplete without it.
            cryptoStream.FlushFinalBlock();
            cryptoStream.Close();
            return Convert.ToBase64String(memoryStream.ToArray());
        }
        catch
        {
            return encryptString;
        }
    }

    /// <summary>
    /// Decript string
    /// </summary>
    /// <param name="decryptString">decrypt string</param>
    /// <param name="decryptKey">decrypt key</param>
    /// <returns>decrypted string</returns>
    public static string DecryptDES(string decryptString, string decryptKey)
    {
        try
        {
            byte[] rbKey = Encoding.UTF8.GetBytes(decryptKey.Substring(0, 8));
            byte[] rbIV = Keys;
            // Input must be valid Base64 that decrypts with correct padding; otherwise the catch
            // returns it as given.
            byte[] rbData = Convert.FromBase64String(decryptString);
            DESCryptoServiceProvider dESCryptoService = new DESCryptoServiceProvider();
            MemoryStream memoryStream = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memoryStream, dESCryptoService.CreateDecryptor(rbKey, rbIV), CryptoStreamMode.Write);
            cryptoStream.Write(rbData, 0, rbData.Length);
            cryptoStream.FlushFinalBlock();
            cryptoStream.Close();
            return Encoding.UTF8.GetString(memoryStream.ToArray());
        }
        catch
        {
            return decryptString;
        }
    }

    /// MD5 32
    /// 待加密字符串 
    /// _input_charset编码格式
    public static string GetMD5_32(string s, string _input_charset)
    {
        MD5 md5 = new MD5CryptoServiceProvider();
        // Hashes the bytes of s in the named charset, so the same text in a different charset
        // gives a different digest.
        byte[] t = md5.ComputeHash(Encoding.GetEncoding(_input_charset).GetBytes(s));
        StringBuilder sb = new StringBuilder(32);

        for (int i = 0; i < t.Length; i++)
        {
            // Each byte becomes two lowercase hex digits with a leading zero if needed, e.g. 0x0A
            // gives 0a; 16 bytes give 32 characters.
            sb.Append(t[i].ToString("x").PadLeft(2, '0'));
        }

        return sb.ToString();
    }

    /// MD5 16
    /// 待加密的密文
    /// 返回已加密的密文
    public static string GetMd5_16(string ConvertString)
    {
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        // Keeps hash bytes 4 through 11 as uppercase hex, dropping the dashes to leave 16
        // characters; text bytes come from Encoding.Default, so the result can depend on the
        // platform's default encoding.
        string t2 = BitConverter.ToString(md5.ComputeHash(Encoding.Default.GetBytes(ConvertString)), 4, 8);
        t2 = t2.Replace("-", string.Empty);
        return t2;
    }
    #endregion
}
