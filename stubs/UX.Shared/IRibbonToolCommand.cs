// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>Marks a command that the host places as a ribbon tool.</summary>
    public interface IRibbonToolCommand
    {
    }
}
