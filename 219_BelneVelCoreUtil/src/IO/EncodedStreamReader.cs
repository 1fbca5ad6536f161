namespace BelneVel.CoreUtil.IO
{
    using System;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Reads text whose encoding is found from the stream: a byte order mark (UTF-8, UTF-16,
    /// UTF-32), else UTF-8 without BOM when the bytes hold valid multi-byte UTF-8 sequences,
    /// else the given default encoding (<see cref="Encoding.Default"/> when none is given).
    /// </summary>
    public static class EncodedStreamReader
    {
        private static readonly Encoding[] BomEncodings =
        {
            new UTF32Encoding(false, true), new UTF8Encoding(true), new UTF32Encoding(true, true), new UnicodeEncoding(false, true), new UnicodeEncoding(true, true)
        };

        /// <summary>
        /// Detects the encoding; a seekable stream is left at the position it had.
        /// </summary>
        public static Encoding GetEncoding(Stream stream)
        {
            long position = stream.CanSeek ? stream.Position : 0;
            var bytes = ReadBytes(stream);
            if (stream.CanSeek)
            {
                stream.Position = position;
            }

            return Detect(bytes, Encoding.Default, out _);
        }

        public static string ReadAll(Stream stream, out Encoding encoding)
        {
            return ReadAll(stream, Encoding.Default, out encoding);
        }

        /// <summary>
        /// Reads the rest of the stream as text (without the BOM) and returns the encoding used.
        /// </summary>
        public static string ReadAll(Stream stream, Encoding defaultEncoding, out Encoding encoding)
        {
            var bytes = ReadBytes(stream);
            encoding = Detect(bytes, defaultEncoding ?? Encoding.Default, out int preambleLength);
            return encoding.GetString(bytes, preambleLength, bytes.Length - preambleLength);
        }

        private static byte[] ReadBytes(Stream stream)
        {
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        private static Encoding Detect(byte[] bytes, Encoding defaultEncoding, out int preambleLength)
        {
            foreach (var candidate in BomEncodings)
            {
                var preamble = candidate.GetPreamble();
                if (bytes.Length >= preamble.Length && StartsWith(bytes, preamble))
                {
                    preambleLength = preamble.Length;
                    return candidate;
                }
            }

            preambleLength = 0;
            return IsMultiByteUtf8(bytes) ? new UTF8Encoding(false) : defaultEncoding;
        }

        private static bool StartsWith(byte[] bytes, byte[] preamble)
        {
            for (int i = 0; i < preamble.Length; i++)
            {
                if (bytes[i] != preamble[i])
                {
                    return false;
                }
            }

            return true;
        }

        private static bool IsMultiByteUtf8(byte[] bytes)
        {
            bool multiByte = false;
            for (int i = 0; i < bytes.Length; i++)
            {
                byte b = bytes[i];
                if (b < 0x80)
                {
                    continue;
                }

                int following = b >= 0xF0 && b <= 0xF4 ? 3 : b >= 0xE0 ? (b <= 0xEF ? 2 : -1) : b >= 0xC2 ? 1 : -1;
                if (following < 0 || i + following >= bytes.Length)
                {
                    return false;
                }

                for (int k = 1; k <= following; k++)
                {
                    if ((bytes[i + k] & 0xC0) != 0x80)
                    {
                        return false;
                    }
                }

                i += following;
                multiByte = true;
            }

            return multiByte;
        }
    }
}
