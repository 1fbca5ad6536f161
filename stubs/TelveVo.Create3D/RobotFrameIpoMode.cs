// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>Whether a frame moves with the robot (tool) or stays (base).</summary>
    public enum RobotFrameIpoMode
    {
        Base,
        Tcp,
        BaseOriented,
        ToolOriented,
        // Names used by the ObjectStoreMagic code (105).
        Tool = Tcp,
        Axis = 4,
        Spl = 5,
    }
}
