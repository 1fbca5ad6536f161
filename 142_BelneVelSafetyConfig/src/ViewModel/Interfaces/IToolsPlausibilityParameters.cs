/*
 * Supplies the tool list, a communication-interface flag, and the SafeOperation and
 * SafeVelocityMonitoring installed flags for the tools check.
 */
using System.Collections.Generic;
using BelneVel.Interfaces.Safety;

namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface IToolsPlausibilityParameters
    {
        bool IsFullSafetyCommunicationInterface { get; }
        IList<ISafetyTool> Tools { get; }

        bool SafeOperationInstalled { get; }

        bool SafeVelocityMonitoringInstalled { get; }
    }
}
