using System.Collections.Generic;
using Syritia.UIFramework;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.RuntimeTools.RobotExchange.Interfaces
{
    /// <summary>
    /// Opens the robot exchange template project of a controller and merges it with the active project.
    /// </summary>
    public interface IRobotExchangeTemplateService
    {
        IContext MergeStateContext { get; }

        IList<string> Targets { get; }

        string RobotExchangeProjectName { get; }

        string RobotExchangeProjectTemplateName { get; }

        void MergeCurrentWithActiveProject();

        void OpenTemplateProjectFromController(FullDeviceInfo deviceInfo);
    }
}
