// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>The host's command that opens the collision detector settings.</summary>
    public interface ICollisionSettingsCommand
    {
        bool IsOpen { get; set; }
    }
}
