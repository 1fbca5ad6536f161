using System.Runtime.InteropServices;

namespace LanviTix.CellDiagram.UI.Common.Image
{
    /// <summary>
    /// Pack 1 keeps this at the 14-byte on-disk size; default packing would add padding after
    /// bfType.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BitmapFileHeader
    {
        /// <summary>Bitmap type. The first 2 bytes of the file must contain the characters "BM" to identify the file as a bitmap (.bmp) file.</summary>
        public ushort bfType;

        /// <summary>Specifies the file size, in bytes.</summary>
        public uint bfSize;

        /// <summary>Reserved; must be set to zero.</summary>
        public ushort bfReserved1;

        /// <summary>Reserved; must be set to zero.</summary>
        public ushort bfReserved2;

        /// <summary>Specifies the offset, in bytes, from the BITMAPFILEHEADER structure to the bitmap bits.</summary>
        public uint bfOffBits;
    }
}
