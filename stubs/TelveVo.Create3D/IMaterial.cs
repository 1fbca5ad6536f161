// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>A material of the host's 3D world.</summary>
    public partial interface IMaterial : INamed
    {
        /// <summary>True for a material the host ships.</summary>
        bool IsSystem { get; }

        /// <summary>True when the material has a texture.</summary>
        bool HasTexture { get; }

        Color Color { get; set; }

        Color Ambient { get; set; }

        Color Specular { get; set; }

        /// <summary>0 (transparent) to 255 (opaque).</summary>
        byte Opacity { get; set; }

        double Shininess { get; set; }
    }
}
