/*
 * Computes lowercase hexadecimal MD5 digests of image bytes, which serve as cache keys for icons
 * and bitmaps. An icon is first saved to its encoded bytes, and those bytes go through the same
 * routine as raw data. Null input gives an empty string instead of a digest. The MD5 instance
 * lives as long as the hasher and is released by Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace LanviTix.CellDiagram.UI.Common.Image
{
    public sealed class ImageHasher : IDisposable
    {
        #region Private Fields

        private readonly MD5 md5;

        #endregion Private Fields

        #region Public Constructors

        public ImageHasher()
        {
            md5 = new MD5CryptoServiceProvider();
        }

        #endregion Public Constructors

        #region Public Methods

        public void Dispose()
        {
            md5?.Dispose();
        }

        public string GetIconHashCode(Icon icon)
        {
            if (icon == null)
            {
                return string.Empty;
            }

            using var memoryStream = new MemoryStream();
            icon.Save(memoryStream);
            var rawImageData = memoryStream.ToArray();
            return GetRawImageDataHashCode(rawImageData);
        }

        public string GetRawImageDataHashCode(byte[] rawImageData)
        {
            return rawImageData == null
                ? string.Empty
                : ByteArrayToHexaDecimalString(md5.ComputeHash(rawImageData));
        }

        #endregion Public Methods

        #region Private Methods

        private static string ByteArrayToHexaDecimalString(ICollection<byte> hashData)
        {
            var sBuilder = new StringBuilder(hashData.Count * 2);
            foreach (var hashByte in hashData)
            {
                // Each byte becomes exactly two lowercase digits, so 10 gives "0a" and a 16-byte
                // digest yields 32 characters.
                sBuilder.AppendFormat("{0:x2}", hashByte);
            }
            return sBuilder.ToString();
        }

        #endregion Private Methods
    }
}
