// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>The host's choice of the active robot controller and executor.</summary>
    public interface IRobotSelectionService
    {
        event EventHandler ActiveExecutorChanged;

        IRobotController ActiveController { get; }

        IRobotExecutor ActiveExecutor { get; }

        void SetActiveController(IRobotController controller);

        void SetActiveExecutor(IRobotExecutor executor);
    }
}
