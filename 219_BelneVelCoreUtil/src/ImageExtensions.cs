using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace BelneVel.CoreUtil
{
    /// <summary>
    /// Conversion of images to text, e.g. to keep them in XML.
    /// </summary>
    public static class ImageExtensions
    {
        /// <summary>
        /// The image saved in the given format (PNG when none is given), as base64 text.
        /// </summary>
        public static string ToBase64String(this Image image, ImageFormat format)
        {
            if (image == null)
            {
                throw new ArgumentNullException(nameof(image));
            }

            using (var stream = new MemoryStream())
            {
                image.Save(stream, format ?? ImageFormat.Png);
                return Convert.ToBase64String(stream.ToArray());
            }
        }
    }
}
