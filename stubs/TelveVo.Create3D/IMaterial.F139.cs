// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface IMaterial
    {
        Color Color { get; set; }

        Color Ambient { get; set; }

        Color Specular { get; set; }

        /// <summary>0 (transparent) to 255 (opaque).</summary>
        byte Opacity { get; set; }

        double Shininess { get; set; }
    }
}
