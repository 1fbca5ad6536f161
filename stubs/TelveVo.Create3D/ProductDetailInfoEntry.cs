// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>A part of the host product with its product and assembly versions.</summary>
    public class ProductDetailInfoEntry : ProductInfoEntry
    {
        public string ProductVersion { get; set; }

        public string AssemblyVersion { get; set; }
    }
}
