/*
 * Detects a text stream's encoding from its byte order mark and decodes the stream into a string.
 * GetEncoding reads at most the first five bytes, while ReadToEnd reads the whole stream; both
 * pass the bytes to GetStreamEncodingByteArray, which picks the encoding and strips the mark.
 * Without a known mark, code page 1252 (or the system default) is used, but an empty stream is
 * reported as UTF-8. Reading starts at the stream's current position and advances it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace BelneVel.Krl.Parsing
{
    public static class StreamEncoding
    {
        /// <summary>
        /// Default Encoding is WestEurope 1252; if this codepage cannot be accessed,
        /// the system default encoding is used.
        /// </summary>
        private static readonly Encoding defaultEncoding;

        /// <summary>
        /// Initializes the <see cref="StreamEncoding" /> class.
        /// </summary>
        static StreamEncoding()
        {
            try
            {
                // If the runtime cannot supply code page 1252, GetEncoding throws, and the catch
                // falls back to Encoding.Default.
                defaultEncoding = Encoding.GetEncoding(1252);
            }
            catch (Exception)
            {
                defaultEncoding = Encoding.Default;
            }
        }

        /// <summary>
        /// Gets the encoding.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns></returns>
        public static Encoding GetEncoding(Stream stream)
        {
            // Five bytes cover the longest mark checked, which is four bytes. The bytes are
            // consumed, so the stream is left past them.
            List<byte> buffer = GetEncodingBytes(stream);
            Encoding encoding;
            GetStreamEncodingByteArray(buffer, out encoding);
            return encoding;
        }

        /// <summary>
        /// Reads to end.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="encoding">The encoding.</param>
        /// <returns></returns>
        public static string ReadToEnd(Stream stream, out Encoding encoding)
        {
            List<byte> buffer = GetBytes(stream);


            // The detected encoding is handed to the caller through the out parameter and also
            // used to decode the text without its mark.
            var byteArray = GetStreamEncodingByteArray(buffer, out encoding);

            return encoding.GetString(byteArray);
        }

        public static string ReadToEnd(Stream stream)
        {
            Encoding streamEncoding;
            byte[] bytes = GetStreamEncodingByteArray(GetBytes(stream), out streamEncoding);
            return streamEncoding.GetString(bytes);
        }

        /// <summary>
        /// Gets the bytes.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns></returns>
        private static List<byte> GetBytes(Stream stream)
        {
            var buffer = new List<byte>();

            // Reads byte by byte until ReadByte returns -1, so no stream length or seeking is
            // needed.
            while (true)
            {
                int byteRead = stream.ReadByte();
                if (byteRead == -1)
                    break;

                var b = (byte)byteRead;
                buffer.Add(b);
            }

            return buffer;
        }

        private static List<byte> GetEncodingBytes(Stream stream)
        {
            var buffer = new List<byte>();

            // Stops early when the stream has fewer than five bytes.
            for (int i = 0; i < 5; i++)
            {
                int byteRead = stream.ReadByte();
                if (byteRead == -1)
                    break;

                var b = (byte)byteRead;
                buffer.Add(b);
            }

            return buffer;
        }

        /// <summary>
        /// Gets the byteArray with stream endioding.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="streamEncoding">Encoding of the stream.</param>
        /// <returns>byteArray</returns>
        private static byte[] GetStreamEncodingByteArray(List<byte> buffer, out Encoding streamEncoding)
        {
            // Kept only when none of the marks below match a non-empty buffer.
            streamEncoding = defaultEncoding;
            int bytesToSkip = 0;

            if (buffer.Count == 0)
            {
                streamEncoding = Encoding.UTF8;
            }
            else if (buffer.Count >= 3 && buffer[0] == 0xEF && buffer[1] == 0xBB && buffer[2] == 0xBF)
            //  EF BB BF
            {
                streamEncoding = Encoding.UTF8;
                bytesToSkip = 3;
            }
            else if (buffer.Count >= 2 && buffer[0] == 0xFF && buffer[1] == 0xFE)
            {
                // FF FE 00 00 is the UTF-32 little-endian mark; it starts with the UTF-16 LE mark,
                // so it is tested inside that branch. FF FE 41 00 gives UTF-16 LE with 2 bytes
                // skipped.
                if (buffer.Count >= 4 && buffer[2] == 0x00 && buffer[3] == 0x00)
                {
                    streamEncoding = Encoding.UTF32;
                    bytesToSkip = 4;
                }
                else
                {
                    streamEncoding = Encoding.Unicode;
                    bytesToSkip = 2;
                }
            }
            else if (buffer.Count >= 2 && buffer[0] == 0xFE && buffer[1] == 0xFF)
            {
                streamEncoding = Encoding.BigEndianUnicode;
                bytesToSkip = 2;
            }
            else if (buffer.Count >= 4 && buffer[0] == 0x00 && buffer[1] == 0x00 && buffer[2] == 0xFE && buffer[3] == 0xFF)
            {
                // Big-endian UTF-32 with byte order mark enabled, for the 00 00 FE FF mark.
                streamEncoding = new UTF32Encoding(true, true);
                bytesToSkip = 4;
            }
            else if (buffer.Count >= 3 && buffer[0] == 0x2B && buffer[1] == 0x2F && buffer[2] == 0x76)
            {
                streamEncoding = Encoding.UTF7;
                bytesToSkip = 3;
            }

            // Otherwise a copy without the mark is returned: 10 bytes starting with the UTF-8 mark
            // give a 7-byte array.
            if (bytesToSkip == 0)
                return buffer.ToArray();
            var all = new byte[buffer.Count - bytesToSkip];
            buffer.CopyTo(bytesToSkip, all, 0, all.Length);

            return all;
        }
    }
}
