/*
 * Reassigns the full drive list across the internal axes. Nothing is returned, so any result shows
 * only through the passed axes.
 */
using System.Collections.Generic;
using BelneVel.SafetyConfig.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface ISafetyDrivesToAxesMapper
    {
        void RemapDrivesToSafetyAxes(IList<ISafetyDrive> allDrives, IList<ISafetyAxisInternal> axes);
    }
}
