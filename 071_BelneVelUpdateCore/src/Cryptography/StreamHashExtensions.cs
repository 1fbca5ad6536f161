/*
 * Hashes a stream with SHA-1 or MD5 and turns the digest into text through the shared ToHex
 * helper, disposing the algorithm after each call.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BelneVel.Update.Core.Cryptography
{
    /// <summary>
    /// Checksums of package streams as lower-case hex strings, read from the current position.
    /// </summary>
    public static class StreamHashExtensions
    {
        public static string GetSha1(this Stream stream)
        {
            using (var algorithm = SHA1.Create())
            {
                // ComputeHash reads to the end of the stream, so hashing the same stream again
                // needs it rewound first.
                return ToHex(algorithm.ComputeHash(stream));
            }
        }

        public static string GetMd5(this Stream stream)
        {
            using (var algorithm = MD5.Create())
            {
                return ToHex(algorithm.ComputeHash(stream));
            }
        }

        private static string ToHex(byte[] hash)
        {
            var sb = new StringBuilder(hash.Length * 2);
            // Two digits per byte: byte 10 gives "0a", so a 20-byte SHA-1 digest gives 40
            // characters and a 16-byte MD5 digest gives 32.
            foreach (var b in hash) sb.Append(b.ToString("x2"));
            return sb.ToString();
        }
    }
}
