/*
 * Byte-packed, 12-byte BMP core header with 16-bit width and height; bcSize holds the header's own
 * size.
 */
using System.Runtime.InteropServices;

namespace LanviTix.CellDiagram.UI.Common.Image
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BitMapCoreHeader
    {
        public uint bcSize;
        public ushort bcWidth;
        public ushort bcHeight;
        public ushort bcPlanes;
        public ushort bcBitCount;
    }
}
