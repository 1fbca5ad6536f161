// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial class Color
    {
        public byte Red => this.R;
        public byte Green => this.G;
        public byte Blue => this.B;
        public byte Alpha => this.A;
    }
}
