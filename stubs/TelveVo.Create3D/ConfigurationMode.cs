// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>How a motion target picks the robot's configuration: the one given, or the best reachable one.</summary>
    public enum ConfigurationMode
    {
        Predefined,
        Best,
    }
}
