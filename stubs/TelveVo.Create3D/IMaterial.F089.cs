// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface IMaterial
    {
        /// <summary>True for a material the host ships.</summary>
        bool IsSystem { get; }

        /// <summary>True when the material has a texture.</summary>
        bool HasTexture { get; }
    }
}
