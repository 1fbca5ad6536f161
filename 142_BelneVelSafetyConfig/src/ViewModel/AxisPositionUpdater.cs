using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel
{
    /// <summary>
    /// Provides convenient methods for updating the position of the axes after their drive has been changed
    /// </summary>
    public static class AxisPositionUpdater
    {
        /// <summary>
        /// Correctly sorts single axis range and stop group axes
        /// </summary>
        /// <param name="axisData">the safe axis data</param>
        /// <param name="spaceData">the safe space data</param>
        /// <param name="drives">the safe drives</param>
        internal static void RearrangeAxesToDrives(ISafetyAxisData axisData, ISafetySpaceData spaceData, IList<ISafetyDrive> drives)
        {
            if (axisData == null)
            {
                throw new ArgumentNullException("axisData");
            }

            if (spaceData == null)
            {
                throw new ArgumentNullException("spaceData");
            }

            // Refresh first so SafeGridAxisNumber and DriveNumberControllerWide reflect the
            // current assignment before relocations are derived from them.
            EnsureAxesUpdated(axisData, spaceData);

            List<ISafetyAxisInternal> axes = (from a in axisData.Axes.OfType<ISafetyAxisInternal>() select a).ToList();

            // Each entry maps an axis's current grid number (Origin) to its drive number
            // (Destination).
            List<Relocation<uint>> axisRelocation = GetMovedAxisNumbers(axes).ToList();

            // When no axis moved, nothing is changed and the second refresh is skipped.
            if (axisRelocation.Count == 0)
            {
                return; // nothing to do
            }

            MoveValuesFromOldToNewPositions(axes, drives, axisRelocation);

            UpdateStopGroupAxesNumbers(axisData.StopGroups, axisRelocation);

            UpdateSingleAxisRangeNumbers(spaceData.MonitoringSpaces, axisRelocation);

            // Refresh again so axes and spaces recalculate numbers from the rearranged values.
            EnsureAxesUpdated(axisData, spaceData);
        }

        /// <summary>
        /// Returns the current single axis range and monitoring space numbers from axes
        /// </summary>
        /// <param name="axes">the axes</param>
        /// <returns>the cached axes values</returns>
        private static IDictionary<uint, IDictionary<string, string>> CacheCurrentAxesValues(IList<ISafetyAxisInternal> axes)
        {
            Dictionary<uint, IDictionary<string, string>> axesCache = new Dictionary<uint, IDictionary<string, string>>();
            foreach (ISafetyAxisInternal axis in axes)
            {
                // Add throws if two axes share a SafeGridAxisNumber, so grid numbers must be
                // unique here.
                axesCache.Add(axis.SafeGridAxisNumber, axis.GetValues());
            }

            return axesCache;
        }

        /// <summary>
        /// Ensures that the axes and spaces recalculate the axis numbers
        /// </summary>
        /// <param name="axisData">the safe axis data</param>
        /// <param name="spaceData">the safe space data</param>
        private static void EnsureAxesUpdated(ISafetyAxisData axisData, ISafetySpaceData spaceData)
        {
            IUpdatable axesData = axisData as IUpdatable;
            // Either data object may not be IUpdatable; that part is then not refreshed.
            IUpdatable spcData = spaceData as IUpdatable;
            if (axesData != null)
            {
                axesData.Update();
            }

            if (spcData == null)
            {
                return;
            }

            spcData.Update();
        }

        /// <summary>
        /// Returns the axes that should move their position since their drives have changed
        /// </summary>
        /// <param name="axes">the axes</param>
        /// <returns>are relocation information, never <c>null</c></returns>
        private static IEnumerable<Relocation<uint>> GetMovedAxisNumbers(IList<ISafetyAxisInternal> axes)
        {
            foreach (ISafetyAxisInternal axis in axes)
            {
                uint driveNo = axis.DriveNumberControllerWide;
                // A drive number of 0 is never treated as a target, so such axes keep their
                // position.
                if (axis.SafeGridAxisNumber != driveNo && driveNo > 0)
                {
                    yield return new Relocation<uint>(axis.SafeGridAxisNumber, driveNo);
                }
            }
        }

        /// <summary>
        /// Moves from old position to new ones
        /// </summary>
        /// <param name="axes">the axes</param>
        /// <param name="drives">the drives</param>
        /// <param name="axesRelocation">the axes relocation</param>
        private static void MoveValuesFromOldToNewPositions(IList<ISafetyAxisInternal> axes, IList<ISafetyDrive> drives, IList<Relocation<uint>> axesRelocation)
        {
            // Snapshot every axis before any SetValues so swaps read the original values. Example:
            // axis 1 on drive 2 and axis 2 on drive 1 give axis 2 cache[1] and axis 1 cache[2].
            IDictionary<uint, IDictionary<string, string>> cache = CacheCurrentAxesValues(axes);

            // first detach drives to avoid swapping problems in the card
            foreach (var move in axesRelocation)
            {
                // All moved axes are detached before any attach, so a destination's drive is
                // already released when it is reattached.
                axes.Single(a => a.SafeGridAxisNumber == move.Origin).DetachDrive();
            }

            foreach (var move in axesRelocation)
            {
                // Single throws unless exactly one axis has the destination number; likewise for
                // the drive below.
                ISafetyAxisInternal axisToHandle = axes.Single(a => a.SafeGridAxisNumber == move.Destination);
                IDictionary<string, string> axisCachedValues = cache[move.Origin];
                axisToHandle.SetValues(axisCachedValues);
                ISafetyDrive drive = drives.Single(d => d.DriveNumberInController == move.Destination);
                axisToHandle.AttachDrive(drive);
                axisToHandle.SetUsedDriveNumber(move.Destination);
            }
        }

        private static void UpdateSingleAxisRangeNumbers(IEnumerable<ISafetyMonitoringSpace> spaces, List<Relocation<uint>> axesRelocation)
        {
            foreach (ISafetyMonitoringSpace space in spaces)
            {
                foreach (ISingleAxisRange axisRange in space.Axes.OfType<ISingleAxisRange>())
                {
                    // The cast to uint? makes SingleOrDefault return null for an unmoved axis
                    // instead of 0, which is a valid-looking axis number. Each entry is looked up
                    // once, so a new number is never remapped again.
                    var destination = (from move in axesRelocation
                                       where move.Origin == axisRange.AxisNumber.Value
                                       select move.Destination as uint?).SingleOrDefault();
                    if (destination.HasValue)
                    {
                        axisRange.AxisNumber.Value = destination.Value;
                    }
                    else
                    {
                        // Entries whose axis did not move are reset only if unused.
                        axisRange.ResetIfUnused();
                    }
                }
            }
        }

        private static void UpdateStopGroupAxesNumbers(IList<ISafetyStopAxisGroup> stopGroups, List<Relocation<uint>> axesRelocation)
        {
            foreach (ISafetyStopAxisGroup stopGroup in stopGroups)
            {
                foreach (ISafetyStopAxisInternal stopAxis in stopGroup.Axes.OfType<ISafetyStopAxisInternal>())
                {
                    var destination = (from move in axesRelocation where move.Origin == stopAxis.AxisNumber.Value select move.Destination as uint?).SingleOrDefault();
                    if (destination.HasValue)
                    {
                        stopAxis.AxisNumber.Value = destination.Value;
                    }
                    else
                    {
                        stopAxis.ResetIfUnused();
                    }
                }
            }
        }
    }
}
