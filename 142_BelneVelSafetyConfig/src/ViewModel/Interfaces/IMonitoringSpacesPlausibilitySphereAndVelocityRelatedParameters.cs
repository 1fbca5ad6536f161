/*
 * Inputs for checks that relate monitoring spaces to tools and velocity: the spaces, the tool
 * list, the global Cartesian velocity, message resources and two threshold codes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelneVel.Common.ResourceAccess;
using BelneVel.Interfaces.Safety;


namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    /// Parameters for use by the <see cref="MonitoringSpacesVelocityRelatedPlausibilityCheck"/> class. For internal use only.
    /// </summary>
    public interface IMonitoringSpacesPlausibilitySphereAndVelocityRelatedParameters
    {
        IDoubleValueData CartesianVelocityGlobal { get; }
        uint DisabledSpaceValue { get; }
        ReadOnlyCollection<ISafetyMonitoringSpace> MonitoringSpaces { get; }
        IIndexedResourceAccessor Resources { get; }
        IList<ISafetyTool> Tools { get; }
        /// <summary>
        /// IRangeMonitoringParameter documents this as 250 and DisabledSpaceValue as 999.
        /// </summary>
        uint VMaxValidIfSpaceNotViolated { get; }

    }
}
