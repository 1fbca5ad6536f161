namespace LanviTix.CellDiagram.UI.Common.Image
{
    /// <summary>
    /// Byte order is blue, green, red, as stored in bitmap pixel data.
    /// </summary>
    public struct RgbTriple
    {
        /// <summary>Specifies the intensity of blue in the color.</summary>
        public byte rgbtBlue;

        /// <summary>Specifies the intensity of green in the color.</summary>
        public byte rgbtGreen;

        /// <summary>Specifies the intensity of red in the color.</summary>
        public byte rgbtRed;
    }
}
