// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>A value shown by the host's property editor.</summary>
    public class EditorProperty
    {
    }
}
