/*
 * Detects a stream's text encoding from a leading byte order mark and reads the stream as text.
 * The ReadToEnd overloads pull every remaining byte into a list, and GetEncoding pulls at most
 * five. Each hands the list to GetStreamEncodingByteArray, which picks the encoding and strips the
 * mark. Without a mark the shared defaultEncoding applies, and an empty stream yields UTF-8 and an
 * empty string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace BelneVel.Krl2.Parsing {
    static public class StreamEncoding {
        #region Fields
        /// <summary>
        /// Set once by the static constructor and shared by every call that finds no recognised
        /// mark.
        /// </summary>
        static readonly Encoding defaultEncoding;
        #endregion Fields

        #region Constructors
        static StreamEncoding() {
            // Code page 1252 is tried first; if the platform cannot supply it, the system default
            // encoding is used instead.
            try {
                defaultEncoding = Encoding.GetEncoding(1252);
            } catch(Exception) {
                defaultEncoding = Encoding.Default;
            }
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Consumes up to five bytes from the current position without rewinding, so later reads
        /// start past them.
        /// </summary>
        static public Encoding GetEncoding(Stream stream) {
            List<byte> buffer = GetEncodingBytes(stream);
            Encoding encoding;
            GetStreamEncodingByteArray(buffer, out encoding);
            return encoding;
        }

        static public string ReadToEnd(Stream stream, out Encoding encoding) {
            List<byte> buffer = GetBytes(stream);
            byte[] data = GetStreamEncodingByteArray(buffer, out encoding);
            return encoding.GetString(data);
        }

        static public string ReadToEnd(Stream stream) {
            List<byte> buffer = GetBytes(stream);
            Encoding encoding;
            byte[] data = GetStreamEncodingByteArray(buffer, out encoding);
            return encoding.GetString(data);
        }

        /// <summary>
        /// Reads byte by byte until ReadByte returns -1, so the whole remainder of the stream is
        /// held in memory.
        /// </summary>
        static List<byte> GetBytes(Stream stream) {
            List<byte> buffer = new List<byte>();
            while(true) {
                int b = stream.ReadByte();
                if(b == -1) {
                    break;
                }
                byte bb = (byte) b;
                buffer.Add(bb);
            }
            return buffer;
        }

        static List<byte> GetEncodingBytes(Stream stream) {
            List<byte> buffer = new List<byte>();
            for(int i = 0; i < 5; i++) {
                int b = stream.ReadByte();
                if(b == -1) {
                    break;
                }
                byte bb = (byte) b;
                buffer.Add(bb);
            }
            return buffer;
        }

        /// <summary>
        /// Returns the bytes after the mark. Example: FF FE 41 00 passes the two-byte test but
        /// fails the four-byte one, so Unicode is chosen with skip 2 and 41 00 is returned.
        /// </summary>
        static byte[] GetStreamEncodingByteArray(List<byte> buffer, out Encoding streamEncoding) {
            streamEncoding = defaultEncoding;
            int skip = 0;
            if(buffer.Count == 0) {
                streamEncoding = Encoding.UTF8;
            } else if(buffer.Count >= 3 &&
                      buffer[0] == 0xef && 
                      buffer[1] == 0xbb && 
                      buffer[2] == 0xbf) {
                streamEncoding = Encoding.UTF8;
                skip = 3;
            } else if(buffer.Count >= 2 &&
                      buffer[0] == 0xff && 
                      buffer[1] == 0xfe) {
                // FF FE 00 00 is taken as the little-endian UTF-32 mark, which is why this test
                // sits inside the two-byte one.
                if(buffer.Count >= 4 &&
                   buffer[2] == 0 && 
                   buffer[3] == 0) {
                    streamEncoding = Encoding.UTF32;
                    skip = 4;
                } else {
                    streamEncoding = Encoding.Unicode;
                    skip = 2;
                }
            } else if(buffer.Count >= 2 &&
                      buffer[0] == 0xfe && 
                      buffer[1] == 0xff) {
                streamEncoding = Encoding.BigEndianUnicode;
                skip = 2;
            } else if(buffer.Count >= 4 &&
                      buffer[0] == 0 &&
                      buffer[1] == 0 &&
                      buffer[2] == 0xfe &&
                      buffer[3] == 0xff) {
                // Big-endian, with a byte order mark.
                streamEncoding = new UTF32Encoding(true, true); // UTF-32BE
                skip = 4;
            } else if(buffer.Count >= 3 &&
                      buffer[0] == 0x2b &&
                      buffer[1] == 0x2f &&
                      buffer[2] == 0x76) {
                streamEncoding = Encoding.UTF7;
                skip = 3;
            }
            // With no matching mark the buffer is returned whole, to be decoded with the default
            // encoding.
            if(skip == 0) {
                return buffer.ToArray();
            } else {
                byte[] data = new byte[buffer.Count - skip];
                buffer.CopyTo(skip, data, 0, data.Length);
                return data;
            }
        }
        #endregion Methods
    }
}
