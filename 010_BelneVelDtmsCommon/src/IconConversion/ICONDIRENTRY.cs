using System;
using System.Runtime.InteropServices;

namespace BelneVel.Dtms.Common.IconConversion
{
    /// <summary>
    /// An entry for an icon within an icon file/image
    /// <see cref="IconDirectory" />
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    public struct ICONDIRENTRY
    {
        /// <summary>
        /// The width of the icon
        /// </summary>
        public byte bWidth;
        /// <summary>
        /// The height of the icon
        /// </summary>
        public byte bHeight;
        /// <summary>
        /// The colour depth of the icon
        /// </summary>
        public byte bColorCount;
        /// <summary>
        /// Reserved, must always be 0
        /// </summary>
        public byte bReserved;
        /// <summary>
        /// Should be 0 or 1 
        /// </summary>
        /// <remarks>
        /// 0 means uninitialized
        /// </remarks>
        public UInt16 wPlanes;
        /// <summary>
        /// Should be 0, 1, 4, 8, 16, 24 or 32 
        /// </summary>
        /// <remarks>
        /// 1 or 0 for monochrome
        /// </remarks>
        public UInt16 wBitCount;
        /// <summary>
        /// The size in bytes of the icon data
        /// </summary>
        public UInt32 dwBytesInRes;
        /// <summary>
        /// The offset in bytes to the icon data
        /// </summary>
        public UInt32 dwImageOffset;

        /// <summary>
        /// Initializes a new structure with the specified values
        /// </summary>
        /// <param name="width">The width of the icon</param>
        /// <param name="height">The height of the icon</param>
        /// <param name="bitsPerPixel">The colour depth of the icon</param>
        /// <param name="resSize">The size in bytes of the icon data</param>
        /// <param name="imageOffset">The offset in bytes to the icon data</param>
        /// <returns>A new structure with the specified values</returns>
        public static ICONDIRENTRY Initialize(int width, int height, ushort bitsPerPixel, uint resSize, uint imageOffset)
        {
            var imageSize = new ICONDIRENTRY();
            // Negative sizes are accepted so that callers may pass a bottom-up height; only the
            // magnitude is stored.
            var absoluteWidth = (uint)(width < 0 ? -width : width);
            var absoluteHeight = (uint)(height < 0 ? -height : height);
            // The entry holds one byte per dimension, so 256 is written as 0; any other value
            // above 255 is truncated by the byte cast, for example 300 becomes 44.
            if (absoluteWidth == 256)
                imageSize.bWidth = 0;
            else
                imageSize.bWidth = (byte)absoluteWidth;
            if (absoluteHeight == 256)
                imageSize.bHeight = 0;
            else
                imageSize.bHeight = (byte)absoluteHeight;
            // Only 4 bits per pixel gets a palette count (16 colours); every other depth records
            // 0.
            imageSize.bColorCount = (byte)(bitsPerPixel == 4 ? 16 : 0);
            imageSize.bReserved = 0;
            // Planes is always 1 here, whatever the depth.
            imageSize.wPlanes = 1;
            imageSize.wBitCount = bitsPerPixel;
            imageSize.dwBytesInRes = resSize;
            imageSize.dwImageOffset = imageOffset;
            return imageSize;
        }
    }
}
