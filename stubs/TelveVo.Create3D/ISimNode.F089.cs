// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface ISimNode
    {
        /// <summary>Adds a child node of that name.</summary>
        ISimNode AddChild(string name);
    }
}
