using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Encrypts log text with RSA (OAEP) in blocks that Common.Helpers.RSADecryptor reads back (128 bytes each).
/// The public key comes from the text asset LoggerEncriptionPublicKey (RSAParameters as XML); without one a
/// key pair is made and its private half written beside the logs as LoggerEncriptionPrivateKey.txt.
/// </summary>
public static class RSAEncryptor
{
    const int KeySize = 1024;
    const int BlockSize = KeySize / 8 - 42; // OAEP with SHA-1

    static RSA rsa;

    public static void Init()
    {
        if (rsa != null) return;
        rsa = RSA.Create();
        var asset = Resources.Load("LoggerEncriptionPublicKey", typeof(TextAsset)) as TextAsset;
        if (asset != null && !string.IsNullOrEmpty(asset.text))
        {
            rsa.ImportParameters(FromXml(asset.text));
            return;
        }
        rsa.KeySize = KeySize;
        try
        {
            string folder = Application.persistentDataPath + "/Logs";
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "LoggerEncriptionPrivateKey.txt"), ToXml(rsa.ExportParameters(true)));
        }
        catch (Exception e)
        {
            Obravel.Logger.Log.w("[RSAEncryptor] Private key not saved: {0}", e.Message);
        }
    }

    public static byte[] EncryptText(string text)
    {
        Init();
        byte[] data = Encoding.UTF8.GetBytes(text);
        using (var result = new MemoryStream())
        {
            for (int pos = 0; pos < data.Length; pos += BlockSize)
            {
                int length = Math.Min(BlockSize, data.Length - pos);
                byte[] block = new byte[length];
                Array.Copy(data, pos, block, 0, length);
                byte[] encrypted = rsa.Encrypt(block, RSAEncryptionPadding.OaepSHA1);
                result.Write(encrypted, 0, encrypted.Length);
            }
            return result.ToArray();
        }
    }

    static RSAParameters FromXml(string xml)
    {
        return (RSAParameters)new XmlSerializer(typeof(RSAParameters)).Deserialize(new StringReader(xml));
    }

    static string ToXml(RSAParameters parameters)
    {
        var writer = new StringWriter();
        new XmlSerializer(typeof(RSAParameters)).Serialize(writer, parameters);
        return writer.ToString();
    }
}
