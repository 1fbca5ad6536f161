using System.Runtime.InteropServices;

namespace LanviTix.CellDiagram.UI.Common.Image
{
    /// <summary>
    /// Mirrors the 40-byte BITMAPINFOHEADER; every field is 2- or 4-byte sized, so Pack 2 adds no
    /// padding.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    public struct BitmapInfoHeader
    {
        /// <summary>Specifies the number of bytes required by the structure.</summary>
        public uint biSize;

        /// <summary>Specifies the width of the bitmap, in pixels.</summary>
        public int biWidth;

        /// <summary>Specifies the height of the bitmap, in pixels. For uncompressed RGB bitmaps,
        /// if biHeight is positive, the bitmap is a bottom-up DIB and its origin is the lower left corner.
        /// If biHeight is negative, the bitmap is a top-down DIB and its origin is the upper left corner.</summary>
        public int biHeight;

        /// <summary>Specifies the number of planes for the target device. This value must be set to 1.</summary>
        public ushort biPlanes;

        /// <summary>Specifies the number of bits per pixel. The bitmap can have a maximum of 2<sup>32</sup> colors.</summary>
        public ushort biBitCount;

        /// <summary>Specifies the type of compression for a compressed bottom-up bitmap.</summary>
        public BitmapCompressionMode biCompression;

        /// <summary>Specifies the size, in bytes, of the image. This may be set to zero for
        /// BI_RGB bitmaps. If biCompression is BI_JPEG or BI_PNG, biSizeImage indicates the
        /// size of the JPEG or PNG image buffer, respectively.</summary>
        public uint biSizeImage;

        /// <summary>Specifies the horizontal resolution, in pixels-per-meter, of the target device for the bitmap.</summary>
        public int biXPelsPerMeter;

        /// <summary>Specifies the vertical resolution, in pixels-per-meter, of the target device for the bitmap.</summary>
        public int biYPelsPerMeter;

        /// <summary>Specifies the number of color indices in the color table that are actually used by the bitmap.</summary>
        public uint biClrUsed;

        /// <summary>Specifies the number of color indices that are considered important for displaying the bitmap.
        /// If this value is zero, all colors are important.</summary>
        public uint biClrImportant;
    }
}
