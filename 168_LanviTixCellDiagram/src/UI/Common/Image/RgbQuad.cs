using System.Drawing;
using System.Runtime.InteropServices;

namespace LanviTix.CellDiagram.UI.Common.Image
{
    /// <summary>
    /// Palette entry of a bitmap with info header; byte order is blue, green, red, reserved, as
    /// stored in the file.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RgbQuad
    {
        /// <summary>Specifies the intensity of blue in the color.</summary>
        public byte rgbBlue;

        /// <summary>Specifies the intensity of green in the color.</summary>
        public byte rgbGreen;

        /// <summary>Specifies the intensity of red in the color.</summary>
        public byte rgbRed;

        /// <summary>Reserved; must be zero.</summary>
        public byte rgbReserved;

        /// <summary>
        /// The opaque color of this entry; the reserved byte is not an alpha value.
        /// </summary>
        public Color ToColor()
        {
            return Color.FromArgb(rgbRed, rgbGreen, rgbBlue);
        }
    }
}
