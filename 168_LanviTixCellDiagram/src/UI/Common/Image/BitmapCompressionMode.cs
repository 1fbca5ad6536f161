/*
 * BMP compression codes stored in BitmapInfoHeader.biCompression, with their standard numeric
 * values.
 */
namespace LanviTix.CellDiagram.UI.Common.Image
{
    public enum BitmapCompressionMode : uint
    {
        BI_RGB = 0x0000,
        BI_RLE8 = 0x0001,
        BI_RLE4 = 0x0002,
        BI_BITFIELDS = 0x0003,
        BI_JPEG = 0x0004,
        BI_PNG = 0x0005
    }
}
