// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>A robot frame (tool or base) is a visual object of the 3D world.</summary>
    public partial interface IRobotFrame : IVisualObject
    {
    }
}
