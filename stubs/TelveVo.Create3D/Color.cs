// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>A colour with red, green, blue and alpha parts (0 to 255).</summary>
    public partial class Color
    {
        public Color(int r, int g, int b, int a)
        {
            this.R = (byte)r;
            this.G = (byte)g;
            this.B = (byte)b;
            this.A = (byte)a;
        }

        public byte R { get; }

        public byte G { get; }

        public byte B { get; }

        public byte A { get; }

        public byte Red => this.R;
        public byte Green => this.G;
        public byte Blue => this.B;
        public byte Alpha => this.A;
    }
}
