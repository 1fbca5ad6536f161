// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>A manipulator (overlay) of the host's 3D viewport, exported to the host through MEF.</summary>
    public interface IManipulator
    {
    }
}
