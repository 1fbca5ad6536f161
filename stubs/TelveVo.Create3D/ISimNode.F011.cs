// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface ISimNode
    {
        /// <summary>The node's own material (used when <see cref="MaterialInheritance"/> is not Inherit).</summary>
        IMaterial Material { get; set; }

        MaterialInheritance MaterialInheritance { get; set; }
    }
}
