// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>A part of the host product.</summary>
    public class ProductInfoEntry
    {
        public string Name { get; set; }
    }
}
