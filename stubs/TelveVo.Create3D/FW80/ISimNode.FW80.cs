// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface ISimNode
    {
        /// <summary>Geometry the user put on the node besides the geometry its features build.</summary>
        IGeometry UserGeometry { get; }

        /// <summary>Builds the node's geometry again from its features.</summary>
        void Rebuild();
    }
}
