using System.Security.Cryptography;
using System.Text;

namespace BelneVel.MadaConfiguration.Helpers
{
    internal static class ByteArrayExtensions
    {
        /// <summary>
        /// The SHA-1 hash of the bytes as 40 lowercase hex characters.
        /// </summary>
        public static string GetSha1(this byte[] data)
        {
            using (SHA1 sha1 = SHA1.Create())
            {
                var text = new StringBuilder(40);
                foreach (byte b in sha1.ComputeHash(data))
                {
                    text.Append(b.ToString("x2"));
                }

                return text.ToString();
            }
        }
    }
}
