/*
 * Converts strings to and from Base64 text encrypted with Rijndael in ECB mode with PKCS7 padding,
 * keyed by the UTF-8 bytes of a key string. The one-argument overloads use the class's fixed key,
 * and Decipher inverts Encrypt only with the same key.
 */
using System.Text;
using System.Security.Cryptography;

public class EncryptDecipherTool
{
    private static readonly string key = "12345678123456781234567812345678";
    public static string Encrypt(string content)
    {
        return Encrypt(content, key);
    }

    public static string Encrypt(string content, string k)
    {
        // The key string's UTF-8 byte length must be a valid Rijndael key size (16, 24 or 32
        // bytes), otherwise setting Key throws.
        byte[] bkey = Encoding.UTF8.GetBytes(k);
        RijndaelManaged rijndaelManaged = new RijndaelManaged();
        rijndaelManaged.Key = bkey;
        // ECB uses no IV, so equal input always gives equal output.
        rijndaelManaged.Mode = CipherMode.ECB;
        rijndaelManaged.Padding = PaddingMode.PKCS7;
        ICryptoTransform cTransform = rijndaelManaged.CreateEncryptor();
        byte[] contentByte = Encoding.UTF8.GetBytes(content);
        byte[] EncrytedStringBytes = cTransform.TransformFinalBlock(contentByte, 0, contentByte.Length);
        return System.Convert.ToBase64String(EncrytedStringBytes, 0, EncrytedStringBytes.Length);
    }
    public static string Decipher(string content)
    {
        return Decipher(content, key);
    }

    public static string Decipher(string content, string k)
    {
        byte[] bkey = Encoding.UTF8.GetBytes(k);
        RijndaelManaged rijndaelManaged = new RijndaelManaged();
        rijndaelManaged.Key = bkey;
        rijndaelManaged.Mode = CipherMode.ECB;
        rijndaelManaged.Padding = PaddingMode.PKCS7;
        ICryptoTransform cTransform = rijndaelManaged.CreateDecryptor();
        // Expects the Base64 text Encrypt produces; TransformFinalBlock strips the PKCS7 padding.
        byte[] contentByte = System.Convert.FromBase64String(content);
        byte[] DecipherStringBytes = cTransform.TransformFinalBlock(contentByte, 0, contentByte.Length);
        return Encoding.UTF8.GetString(DecipherStringBytes);
    }
}
