// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
using System;
using System.Security.Cryptography;
using System.Text;

namespace EcEniEngine
{
    /// <summary>Conversions of configuration values to the texts the engine compares and shows.</summary>
    public static class EcTypeConverter
    {
        /// <summary>The bytes as hexadecimal text, two digits per byte (e.g. "0a1b"); empty for null.</summary>
        public static string ConvertByteArrayToString(this byte[] data)
        {
            if (data == null)
            {
                return string.Empty;
            }

            var text = new StringBuilder(data.Length * 2);
            foreach (var b in data)
            {
                text.Append(b.ToString("x2"));
            }

            return text.ToString();
        }

        /// <summary>A hash of the text (SHA-1 of its UTF-8 bytes, as hexadecimal text).</summary>
        public static string GenerateHash(string text)
        {
            using (var sha = SHA1.Create())
            {
                return ConvertByteArrayToString(sha.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty)));
            }
        }
    }
}
