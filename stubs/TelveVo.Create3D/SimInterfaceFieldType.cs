// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>The kind of a field of a component interface section.</summary>
    public enum SimInterfaceFieldType
    {
        Boolean,
        SignalString,
        Hierarchy,
        Position,
        Source,
        RobotPositioner
    }
}
