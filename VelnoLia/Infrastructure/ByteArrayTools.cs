/*
 * Converts between byte arrays and lowercase hexadecimal strings, with two hex characters per
 * byte.
 */
using System;
using System.Text;

namespace VelnoLia.Infrastructure
{
    public static class ByteArrayTools
    {
        public static string ByteArrayToString(byte[] bytes)
        {
            var hexBuilder = new StringBuilder(bytes.Length * 2);

            foreach (var b in bytes)
                hexBuilder.AppendFormat("{0:x2}", b);

            return hexBuilder.ToString();
        }

        public static byte[] StringToByteArray(String hex)
        {
            var numChars = hex.Length;
            // The input must have an even length. For "abc", the loop at i = 2 asks Substring for
            // two characters where only one remains, and the call throws.
            var bytes = new Byte[numChars / 2];

            for (var i = 0; i < numChars; i += 2)
                bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);

            return bytes;
        }
    }
}
