// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    /// <summary>Supplies the program editors of the robot components it can handle; the host asks its selectors in order.</summary>
    public interface IRobotProgramEditorSelector
    {
        bool CanHandle(ISimComponent component);

        RobotProgramEditorSelectorInfo GetProgramEditors(ISimComponent component);
    }
}
