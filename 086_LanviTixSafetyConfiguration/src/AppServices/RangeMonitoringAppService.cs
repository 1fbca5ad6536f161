/*
 * Reads and edits per-axis range limits within the monitoring spaces of a controller, using the
 * models returned by the space and axis data providers. Public methods find a space by number,
 * then find the range in it whose axis reference has the requested SafeGridAxisNumber. They throw
 * ArgumentException when a required model is missing, and otherwise return the range as a DTO or
 * change it. An axis counts as monitored exactly when its space holds a range for it. Activation
 * goes through the space model's SetAxisAsMonitored. Limits are written as invariant-culture
 * strings, and each change raises the matching event with the space number and controller id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
using LanviTix.SafetyConfiguration.DTOs;
using LanviTix.SafetyConfiguration.Validation;
using BelneVel.Interfaces.Safety;

namespace LanviTix.SafetyConfiguration.AppServices
{
    /// <summary>
    /// This service is required for option independent core functionality.
    /// It handles all range monitoring related core functionality.
    /// </summary>
    [Export(typeof(IRangeMonitoringAppService))]
    public class RangeMonitoringAppService : IRangeMonitoringAppService
    {
        private readonly ISafetyAxesDataProv safetyAxesDataProv;
        private readonly ISafetySpaceDataProv safetySpaceDataProv;

        /// <summary>
        /// Initializes a new instance of the <see cref="RangeMonitoringAppService"/> class
        /// </summary>
        /// <param name="safetySpaceDataProv">Space data provider</param>
        /// <param name="safetyAxesDataProv">Axes data provider</param>
        [ImportingConstructor]
        public RangeMonitoringAppService(
            [Import(typeof(ISafetySpaceDataProv))] ISafetySpaceDataProv safetySpaceDataProv
            , [Import(typeof(ISafetyAxesDataProv))] ISafetyAxesDataProv safetyAxesDataProv)
        {
            this.safetySpaceDataProv = safetySpaceDataProv;
            this.safetyAxesDataProv = safetyAxesDataProv;
        }

        /// <inheritdoc/>
        public event EventHandler<SpaceRangeEventArgs> AxisRangeLowerLimitChanged;

        /// <inheritdoc/>
        public event EventHandler<SpaceRangeEventArgs> AxisRangeMonitoringChanged;

        /// <inheritdoc/>
        public event EventHandler<SpaceRangeEventArgs> AxisRangeUpperLimitChanged;

        /// <inheritdoc />
        public IEnumerable<IAxisRangeDto> GetAllMonitoredAxisRangeDtos(uint spaceNumber, string controllerId)
        {
            var spaceModel = GetSpaceModel(spaceNumber, controllerId);
            if (spaceModel == null)
            {
                throw new ArgumentException("Required space data doesn't exist for given controller.");
            }

            var axesModels = GetAxisModels(controllerId);
            if (axesModels == null)
            {
                throw new ArgumentException("Required axis data doesn't exist for given controller.");
            }

            // The query is lazy. The space and axis null checks run at call time, but
            // GetRangeModel and AsDto run each time the result is enumerated. Output follows the
            // order of the axis list and skips axes without a range. For example, axes 1, 2 and 3
            // with ranges only for 1 and 3 give two DTOs.
            return axesModels.Select(ax => ax.SafeGridAxisNumber)
                .Select(axisId => GetRangeModel(axisId, spaceModel))
                .Where(range => range != null)
                .Select(range => range.AsDto());
        }

        /// <inheritdoc/>
        public IAxisRangeDto GetAxisRangeDto(uint axisId, uint spaceNumber, string controllerId)
        {
            var spaceModel = GetSpaceModel(spaceNumber, controllerId);

            if (spaceModel == null)
            {
                throw new ArgumentException("Required space data doesn't exist for given controller.");
            }

            var rangeModel = GetRangeModel(axisId, spaceModel);

            if (rangeModel == null)
            {
                throw new ArgumentException("Required range data doesn't exist for given space and controller.");
            }

            return rangeModel.AsDto();
        }

        /// <inheritdoc/>
        public bool GetIsAxisMonitored(uint axisId, uint spaceNumber, string controllerId)
        {
            var spaceModel = GetSpaceModel(spaceNumber, controllerId);
            if (spaceModel == null)
            {
                throw new ArgumentException("Required space data doesn't exist for given controller.");
            }

            // No range lookup result is thrown as an error here: a missing range simply means the
            // axis is not monitored.
            return GetRangeModel(axisId, spaceModel) != null;
        }

        /// <inheritdoc/>
        public void ResetAllAxisSpecificSpaces(string controllerId)
        {
            var spaceModels = GetSpaceModels(controllerId);
            foreach (var spaceModel in spaceModels)
            {
                // Each space is reset by its number, so ResetAxisSpecificSpace looks it up again
                // and raises three events per space. For three spaces that is nine event
                // invocations.
                ResetAxisSpecificSpace((uint)spaceModel.SpaceNumber, controllerId);
            }
        }

        /// <inheritdoc/>
        public void ResetAxisSpecificSpace(uint spaceNumber, string controllerId)
        {
            var spaceModel = GetSpaceModel(spaceNumber, controllerId);
            spaceModel.ResetAxisSpecificSpace();

            // All three events are raised with a null sender because no single range DTO describes
            // a reset space. Handlers must therefore rely on the space number and controller id in
            // the args.
            AxisRangeMonitoringChanged?.Invoke(null, new SpaceRangeEventArgs(spaceNumber, controllerId));
            AxisRangeLowerLimitChanged?.Invoke(null, new SpaceRangeEventArgs(spaceNumber, controllerId));
            AxisRangeUpperLimitChanged?.Invoke(null, new SpaceRangeEventArgs(spaceNumber, controllerId));
        }

        /// <inheritdoc />
        public void SetAxisRangeLowerLimit(double lowerLimit, uint axisId, uint spaceNumber, string controllerId)
        {
            var spaceModel = GetSpaceModel(spaceNumber, controllerId);
            if (spaceModel == null)
            {
                throw new ArgumentException("Required space data doesn't exist for given controller.");
            }

            var rangeModel = GetRangeModel(axisId, spaceModel);
            if (rangeModel == null)
            {
                throw new ArgumentException("Required range data doesn't exist for given space and controller.");
            }

            // Invariant culture keeps the decimal separator a period whatever the UI culture, so
            // 12.5 is stored as "12.5".
            rangeModel.LowerBound.CurrentValue = lowerLimit.ToString(CultureInfo.InvariantCulture);

            // The event carries a fresh DTO of the changed range and the result of Validate, which
            // runs after the new lower bound has been written.
            AxisRangeLowerLimitChanged?.Invoke(
                rangeModel.AsDto()
                , new SpaceRangeEventArgs(spaceNumber, controllerId, rangeModel.Validate()));
        }

        /// <inheritdoc/>
        public void SetAxisRangeMonitored(bool activation, uint axisId, uint spaceNumber, string controllerId)
        {
            // Deactivation is handed entirely to ResetRange, which does its own lookups and raises
            // all three events.
            if (!activation)
            {
                ResetRange(axisId, spaceNumber, controllerId);
                return;
            }

            var spaceModel = GetSpaceModel(spaceNumber, controllerId);
            if (spaceModel == null)
            {
                throw new ArgumentException("Required space data doesn't exist for given controller.");
            }

            var axisModel = GetAxisModel(axisId, controllerId);
            if (axisModel == null)
            {
                throw new ArgumentException("Required axis data doesn't exist for given controller.");
            }

            spaceModel.SetAxisAsMonitored(axisModel, true);

            // The range is looked up after SetAxisAsMonitored, so the DTO in the event reflects
            // the space's state after the change.
            var rangeDto = GetRangeModel(axisId, spaceModel).AsDto();
            AxisRangeMonitoringChanged?.Invoke(rangeDto, new SpaceRangeEventArgs(spaceNumber, controllerId));
        }

        /// <inheritdoc />
        public void SetAxisRangeUpperLimit(double upperLimit, uint axisId, uint spaceNumber, string controllerId)
        {
            var spaceModel = GetSpaceModel(spaceNumber, controllerId);
            if (spaceModel == null)
            {
                throw new ArgumentException("Required space data doesn't exist for given controller.");
            }

            var rangeModel = GetRangeModel(axisId, spaceModel);
            if (rangeModel == null)
            {
                throw new ArgumentException("Required range data doesn't exist for given space and controller.");
            }

            // As with the lower limit, the value is stored in invariant culture and validated only
            // after it is written.
            rangeModel.UpperBound.CurrentValue = upperLimit.ToString(CultureInfo.InvariantCulture);

            AxisRangeUpperLimitChanged?.Invoke(
                rangeModel.AsDto()
                , new SpaceRangeEventArgs(spaceNumber, controllerId, rangeModel.Validate()));
        }

        /// <summary>
        /// Returns the first range whose axis reference has the given SafeGridAxisNumber. It
        /// returns null when the space is null, when the space has no ranges, or when nothing
        /// matches.
        /// </summary>
        private static ISafetySingleAxisRange GetRangeModel(uint axisId, ISafetyMonitoringSpace spaceModel)
        {
            var rangesModels = GetRangeModels(spaceModel);
            return rangesModels?.FirstOrDefault(range => range.AxisRef.SafeGridAxisNumber == axisId);
        }

        private static IEnumerable<ISafetySingleAxisRange> GetRangeModels(ISafetyMonitoringSpace spaceModel)
        {
            if (spaceModel == null)
            {
                return null;
            }

            var rangesModels = spaceModel.Axes;

            // Ranges without an axis reference are filtered out so the SafeGridAxisNumber
            // comparison in GetRangeModel never reads through a null AxisRef.
            return rangesModels?.Where(range => range.AxisRef != null);
        }

        private ISafetyAxis GetAxisModel(uint axisId, string controllerId)
        {
            var axesModels = GetAxisModels(controllerId);
            // Axes are matched by SafeGridAxisNumber, the same key used to match ranges. The
            // result is null when the provider returns null or no axis matches.
            return axesModels?.FirstOrDefault(axisModel => axisModel.SafeGridAxisNumber == axisId);
        }

        private IEnumerable<ISafetyAxis> GetAxisModels(string controllerId)
        {
            return safetyAxesDataProv.GetAxesList(controllerId);
        }

        private ISafetyMonitoringSpace GetSpaceModel(uint spaceNumber, string controllerId)
        {
            var spaceModels = GetSpaceModels(controllerId);
            // Returns the first space with the requested number, or null when the provider returns
            // null or no space matches.
            return spaceModels?.FirstOrDefault(space => space.SpaceNumber == spaceNumber);
        }

        private IEnumerable<ISafetyMonitoringSpace> GetSpaceModels(string controllerId)
        {
            return safetySpaceDataProv.GetSpaces(controllerId);
        }

        /// <summary>
        /// Unmarks the axis in its space and raises all three events with a null sender, matching
        /// the notifications of a full space reset.
        /// </summary>
        private void ResetRange(uint axisId, uint spaceNumber, string controllerId)
        {
            var spaceModel = GetSpaceModel(spaceNumber, controllerId);
            if (spaceModel == null)
            {
                throw new ArgumentException("Required space data doesn't exist for given controller.");
            }

            var axisModel = GetAxisModel(axisId, controllerId);
            if (axisModel == null)
            {
                throw new ArgumentException("Required axis data doesn't exist for given controller.");
            }

            spaceModel.SetAxisAsMonitored(axisModel, false);

            AxisRangeMonitoringChanged?.Invoke(null, new SpaceRangeEventArgs(spaceNumber, controllerId));
            AxisRangeLowerLimitChanged?.Invoke(null, new SpaceRangeEventArgs(spaceNumber, controllerId));
            AxisRangeUpperLimitChanged?.Invoke(null, new SpaceRangeEventArgs(spaceNumber, controllerId));
        }
    }
}
