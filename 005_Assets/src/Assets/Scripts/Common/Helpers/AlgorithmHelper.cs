/*
 * Turns a byte array into lowercase hexadecimal text, two digits per byte, and returns null for
 * null input.
 */
using System.Text;

public class AlgorithmHelper
{
    public static string ByteArrayToString(byte[] bytes)
    {
        if (bytes == null)
            return null;

        var sb = new StringBuilder(bytes.Length*2);
        foreach (byte bt in bytes)
        {
            sb.AppendFormat("{0:x2}", bt);
        }
        return sb.ToString();
    }
}
