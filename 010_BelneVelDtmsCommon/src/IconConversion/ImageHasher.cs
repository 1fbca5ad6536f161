using System;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;

namespace BelneVel.Dtms.Common.IconConversion
{
    /// <summary>
    /// Names images by their content: equal icons give the same hash.
    /// </summary>
    public class ImageHasher
    {
        public string GetIconHashCode(Icon icon)
        {
            if (icon == null)
                return string.Empty;

            using (var stream = new MemoryStream())
            using (var md5 = MD5.Create())
            {
                icon.Save(stream);
                return BitConverter.ToString(md5.ComputeHash(stream.ToArray())).Replace("-", string.Empty);
            }
        }
    }
}
