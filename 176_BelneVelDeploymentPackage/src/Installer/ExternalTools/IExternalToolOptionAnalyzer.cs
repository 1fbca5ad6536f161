/*
 * Collects the external tool executions declared by KOP file containers. The isKrcRunning flag
 * lets the result differ depending on whether the controller is running.
 */
using System.Collections.Generic;

using BelneVel.Contracts.DeviceInfoService;
using BelneVel.DeploymentPackage.OptionPackage.ExternalTools;


namespace BelneVel.DeploymentPackage.Installer.ExternalTools
{
    public interface IExternalToolOptionAnalyzer
    {
        IEnumerable<OptionExternalToolExecution> GetExecutions(IEnumerable<IKopFileContainer> containers, bool isKrcRunning);
    }
}
