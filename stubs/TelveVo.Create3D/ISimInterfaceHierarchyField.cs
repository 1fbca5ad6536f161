// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>An interface field that attaches the connected component in the node hierarchy.</summary>
    public interface ISimInterfaceHierarchyField : ISimInterfaceField
    {
    }
}
