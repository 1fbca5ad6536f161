// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    /// <summary>The host's "OpenFile" command: opens a layout or component file at a position.</summary>
    public interface IOpenFileCommand : IActionItem
    {
        void Execute(string filePath, Vector3 position, object parent, bool merge);
    }
}
