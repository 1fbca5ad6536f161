// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    public partial interface IRobotExecutor : IExecutor
    {
        IRrsRobotController RrsRobotController { get; }

        IRobotController Controller { get; }
        bool ExternalMode { get; set; }
        bool IsEnabled { get; set; }
        void ClearPrograms();
        IProgram CreateVolatileProgram(string name);
    }
}
