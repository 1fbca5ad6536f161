// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>An edge of a geometry that a snap hit: the line set it belongs to.</summary>
    public interface IEdge
    {
        ILineSet LineSet { get; }
    }
}
