// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>The host's message that sets up an action item for its scripting.</summary>
    public class SetupPythonActionMessage
    {
    }
}
