/*
 * Decrypts RSA-encrypted log data with a private key stored as XML-serialized RSAParameters. Init
 * must run before any decrypt call, since it creates the shared static csProvider that
 * DecryptBytes uses. DecryptBinaryData splits the input into 128-byte blocks, the ciphertext size
 * of a 1024-bit key, decrypts each with OAEP padding and joins the UTF-8 text. DecryptFile writes
 * that text to an output file, and CreateKeys prints a fresh 1024-bit key pair to the console.
 */
using System;
using System.IO;

using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace Common.Helpers
{
    public class RSADecryptor
    {
        static RSACryptoServiceProvider csProvider = null;

        public static void Init()
        {
            // The file name is relative, so it resolves against the process's current working
            // directory.
            var str = File.ReadAllText("LoggerEncriptionPrivateKey.txt");
            var rsaParameters = GetRSAParameters(str);
            csProvider = new RSACryptoServiceProvider();
            csProvider.ImportParameters(rsaParameters); 
        }

        private static RSAParameters GetRSAParameters(string keyStr)
        {
            var textReader = new StringReader(keyStr);
            // Setting XmlResolver to null stops the reader from fetching external resources
            // referenced by the XML.
            var xmlReader = XmlReader.Create(textReader, new XmlReaderSettings { XmlResolver = null });
            var ser = new XmlSerializer(typeof (RSAParameters));
            return (RSAParameters) ser.Deserialize(xmlReader);
        }

        public static void CreateKeys()
        {
            RSACryptoServiceProvider RSA = new RSACryptoServiceProvider(1024);

            // Passing true includes the private key components; the false export below holds only
            // the public modulus and exponent.
            RSAParameters RSAKeyInfo = RSA.ExportParameters(true);

            RSAParameters RSAPrivate = RSA.ExportParameters(false);

            var textWriter = new StringWriter();
            var xmlSerializer = new XmlSerializer(typeof(RSAParameters));
            xmlSerializer.Serialize(textWriter, RSAPrivate);
            Console.WriteLine("pubKey: " + textWriter);
            // textWriter is not cleared between writes, so the "privKey" line prints the public
            // XML followed by the full key XML.
            xmlSerializer.Serialize(textWriter, RSAKeyInfo);
            Console.WriteLine("privKey: " + textWriter);
        }

        public static string DecryptBytes(byte[] encrypted)
        {
            // The true argument selects OAEP padding, so data must have been encrypted with OAEP
            // as well.
            var data = csProvider.Decrypt(encrypted, true);
            return Encoding.UTF8.GetString(data, 0, data.Length);
        }

        public static string DecryptBinaryData(byte[] binaryData)
        {
            int pos = 0;
            var sb = new StringBuilder();
            while (pos < binaryData.Length-1)
            {
                // The last block may be shorter, e.g. 300 bytes are read as blocks of 128, 128 and
                // 44.
                int bytesToRead = Math.Min(128, binaryData.Length - pos);
                var block128 = new byte[bytesToRead];
                Array.Copy(binaryData, pos, block128, 0, bytesToRead);

                // A block that fails to decrypt does not stop the loop; a marker holding the block
                // as base64, its position, its length and the exception is written in its place.
                try
                {
                    sb.Append(DecryptBytes(block128));
                }
                catch (Exception e)
                {
                    sb.AppendFormat("[ Can't decrypt: b=[{0}], pos={1}, len={2}, binLen={3}, exception=[{4}] ]",
                        Convert.ToBase64String(block128), pos, bytesToRead, binaryData.Length, e);
                }

                pos += 128;
            }

            return sb.ToString();
        }

        public static void DecryptFile(string fileName, string decryptedName)
        {
            // The writer opens in append mode, so text already in decryptedName is kept and the
            // new output follows it.
            using (StreamWriter sw = new StreamWriter(decryptedName, true))
            {
                var binaryData = File.ReadAllBytes(fileName);
                sw.Write(DecryptBinaryData(binaryData));
                sw.Flush();
            }
        }
    }
}
