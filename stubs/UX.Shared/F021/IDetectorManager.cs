// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using TelveVo.Create3D;

namespace TelveVo.UX.Shared.MenuCommands.CollisionDetection
{
    /// <summary>The host's collision detection menu: its detectors; the selection detector tests what its properties select.</summary>
    public interface IDetectorManager
    {
        IPropertyContainer SelectionDetector { get; }
    }
}
