using System;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;

namespace BelneVel.Dtms.Common.IconConversion
{
    /// <summary>
    /// Makes icons from the image bytes of a device description (ICO, BMP, PNG ...), cached by the
    /// bytes' hash in <see cref="GdiObjectCache"/>.
    /// </summary>
    public static class IconFactory
    {
        /// <summary>
        /// Returns a cached icon for identical bytes, or builds and caches a new one. Null input, or
        /// bytes that are no image, give null.
        /// </summary>
        public static Icon CreateIcon(byte[] imageBytes)
        {
            if (imageBytes == null || imageBytes.Length == 0)
            {
                return null;
            }

            try
            {
                string hashCode;
                using (var md5 = MD5.Create())
                {
                    hashCode = Convert.ToBase64String(md5.ComputeHash(imageBytes));
                }

                var cachedIcon = GdiObjectCache.GetCachedIcon(hashCode);
                if (cachedIcon != null)
                {
                    return cachedIcon;
                }

                Icon icon;
                using (var stream = new MemoryStream(imageBytes))
                {
                    // An ICO file is taken as it is; any other image is drawn into an icon.
                    if (imageBytes.Length > 4 && imageBytes[0] == 0 && imageBytes[1] == 0 && imageBytes[2] == 1 && imageBytes[3] == 0)
                    {
                        icon = new Icon(stream);
                    }
                    else
                    {
                        using (var bitmap = new Bitmap(stream))
                        {
                            icon = Icon.FromHandle(bitmap.GetHicon());
                        }
                    }
                }

                GdiObjectCache.AddIconCacheEntry(hashCode, icon);
                return icon;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
