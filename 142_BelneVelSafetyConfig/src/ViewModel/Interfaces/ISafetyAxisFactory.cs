/*
 * Creates one internal axis for an axis number, given an axis list and a stop-axis group list.
 */
using System.Collections.Generic;
using BelneVel.Interfaces.Safety;

namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface ISafetyAxisFactory
    {
        ISafetyAxisInternal Create(uint axisNumber, IList<ISafetyAxis> axes, IList<ISafetyStopAxisGroup> stopGroups);
    }
}
