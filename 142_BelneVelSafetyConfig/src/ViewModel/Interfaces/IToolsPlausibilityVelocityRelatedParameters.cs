/*
 * Supplies the tool list and the global Cartesian velocity value for the velocity-related tools
 * check.
 */
using System.Collections.Generic;
using BelneVel.Interfaces.Safety;

namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface IToolsPlausibilityVelocityRelatedParameters
    {
        IDoubleValueData CartesianVelocityGlobal { get; }
        IList<ISafetyTool> Tools { get; }
    }
}
