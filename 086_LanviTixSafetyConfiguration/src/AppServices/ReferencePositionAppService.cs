/*
 * Reads and edits per-controller reference position settings held by an injected axes data
 * provider: a Cartesian X/Y/Z position in the controller's axes data, plus a reference group and
 * an adjustment position on each axis. Every call looks the data up afresh through the provider by
 * controller ID. Axis-level calls then pick an axis by its SafeGridAxisNumber. Each setter writes
 * the new value as an invariant-culture string into the model's CurrentValue. It then raises the
 * matching change event with the value read back from the model, so subscribers see what the model
 * holds after the write.
 */
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.ReferencePosition;
using LanviTix.SafetyConfiguration.DTOs;
using BelneVel.Interfaces.Safety;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;

namespace LanviTix.SafetyConfiguration.AppServices
{
    /// <summary>
    /// Exported to MEF under the IReferencePositionAppService contract, which is the contract the
    /// option proxy in this namespace imports as its core service.
    /// </summary>
    [Export(typeof(IReferencePositionAppService))]
    public class ReferencePositionAppService : IReferencePositionAppService
    {
        /// <summary>
        /// Sole data source; the class keeps no axis fields of its own, so each method works on
        /// whatever models the provider returns for the controller at that moment.
        /// </summary>
        private readonly ISafetyAxesDataProv axisModelProvider;

        [ImportingConstructor]
        public ReferencePositionAppService( [Import(typeof(ISafetyAxesDataProv))]
                                            ISafetyAxesDataProv axisModelProvider)
        {
            this.axisModelProvider = axisModelProvider;
        }

        public event EventHandler<AxisReferenceGroupEventArgs> AxisReferenceGroupChanged;
        public event EventHandler<AxisReferencePositionEventArgs> AxisReferencePositionChanged;
        public event EventHandler<CartesianRefPosEventArgs> CartesianReferencePositionChanged;

        /// <summary>
        /// GetAxisModel yields null both when the controller has no axis list and when no axis has
        /// a matching SafeGridAxisNumber; both cases end in the ArgumentException below.
        /// </summary>
        public IReferencePositionAxisDto GetAxisDto(uint axisId, string controllerId)
        {
            ISafetyAxis axisModel = GetAxisModel(axisId, controllerId);
            if (axisModel == null)
            {
                throw new ArgumentException("Required axis does not exist");
            }
            return axisModel.AsReferencePositionDto();
        }

        /// <summary>
        /// Gets the Cartesian reference position DTO for the given controller ID.
        /// </summary>
        public ICartesianReferencePositionDto GetCartesianReferencePositionDto(string controllerId)
        {
            return GetAxisData(controllerId).AsCartesianReferencePositionDto();
        }

        /// <summary>
        /// Same lookup and same ArgumentException as GetAxisDto, but it returns only the axis's
        /// RobotName.
        /// </summary>
        public string GetRobotName(uint axisId, string controllerId)
        {
            ISafetyAxis axisModel = GetAxisModel(axisId, controllerId);
            if (axisModel == null)
            {
                throw new ArgumentException("Required axis does not exist");
            }
            return axisModel.RobotName;
        }

        /// <summary>
        /// Returns null, not an empty sequence, when the provider has no axis list for the
        /// controller. Otherwise the Where/Select query is deferred: filtering and DTO creation
        /// happen only when the caller enumerates, and again on each enumeration, so later changes
        /// to IsUsed or IsMaster show up in the result.
        /// </summary>
        public IEnumerable<IReferencePositionAxisDto> GetUsedMasterAxisDtos(string controllerId)
        {
            IEnumerable<ISafetyAxis> axes = GetAxisModels(controllerId);
            if (axes == null)
            {
                return null;
            }
            return axes.Where(axisModel => axisModel.IsUsed && axisModel.IsMaster)
                .Select(axisModel => axisModel.AsReferencePositionDto());
        }

        /// <summary>
        /// Same as GetUsedMasterAxisDtos with one more condition: ReferenceGroup.Value must equal
        /// referenceGroup. For example, with referenceGroup 2 only used master axes whose group
        /// value is 2 are returned.
        /// </summary>
        public IEnumerable<IReferencePositionAxisDto> GetUsedMasterAxisDtosOfReferenceGroup(uint referenceGroup, string controllerId)
        {
            IEnumerable<ISafetyAxis> axes = GetAxisModels(controllerId);
            if (axes == null)
            {
                return null;
            }
            return axes.Where(axisModel => axisModel.IsUsed && axisModel.IsMaster && axisModel.ReferenceGroup.Value == referenceGroup)
                .Select(axisModel => axisModel.AsReferencePositionDto());
        }

        /// <summary>
        /// Restores all reference data of one controller to defaults and announces each change
        /// through the same three events the setters raise.
        /// </summary>
        public void ResetToDefault(string controllerId)
        {
            ISafetyAxisData axesData = GetAxisData(controllerId);

            // All three Cartesian coordinates are reset before the single Cartesian event, so that
            // event carries the default X, Y and Z together rather than a mix of old and new
            // values.
            axesData.CartesianReferencePositionX.ToDefault();
            axesData.CartesianReferencePositionY.ToDefault();
            axesData.CartesianReferencePositionZ.ToDefault();
            // Unlike the Cartesian setters, which pass the service, this event passes the
            // Cartesian DTO as sender.
            CartesianReferencePositionChanged?.Invoke(
                axesData.AsCartesianReferencePositionDto(),
                new CartesianRefPosEventArgs( axesData.CartesianReferencePositionX.Value,
                                              axesData.CartesianReferencePositionY.Value,
                                              axesData.CartesianReferencePositionZ.Value,
                                              controllerId)
                );

            IEnumerable<ISafetyAxis> axisModels = GetAxisModels(controllerId);

            // Each axis raises two events. The group event fires after the group is reset but
            // before the adjustment position is, so its handlers run while the axis still holds
            // its previous position.
            foreach (ISafetyAxis axis in axisModels)
            {
                axis.ReferenceGroup.ToDefault();
                AxisReferenceGroupChanged?.Invoke(
                    axis.AsReferencePositionDto(),
                    new AxisReferenceGroupEventArgs( axis.ReferenceGroup.Value,
                                                     axis.SafeGridAxisNumber,
                                                     controllerId)
                    );
                axis.ReferenceAdjustmentPosition.ToDefault();
                AxisReferencePositionChanged?.Invoke(
                    axis.AsReferencePositionDto(),
                    new AxisReferencePositionEventArgs( axis.ReferenceAdjustmentPosition.Value,
                                                        axis.SafeGridAxisNumber,
                                                        controllerId)
                    );
            }
        }

        /// <summary>
        /// Converts value with the invariant culture, so 1.5 is stored as "1.5" whatever the
        /// current culture. The event reports ReferenceAdjustmentPosition.Value read back from the
        /// model, together with the result of validating the whole axis.
        /// </summary>
        public void SetAxisReferencePosition(double value, uint axisId, string controllerId)
        {
            ISafetyAxis axisModel = GetAxisModel(axisId, controllerId);
            axisModel.ReferenceAdjustmentPosition.CurrentValue = value.ToString(CultureInfo.InvariantCulture);
            AxisReferencePositionChanged?.Invoke(
                axisModel.AsReferencePositionDto(),
                new AxisReferencePositionEventArgs( axisModel.ReferenceAdjustmentPosition.Value,
                                                    axisId,
                                                    controllerId,
                                                    Validation.ReferencePositionValidationExtensions.ValidateReferencePosition(axisModel))
                );
        }

        /// <summary>
        /// Changes one coordinate but reports all three current values plus a validation of the
        /// whole axes data, so a handler can act on the full position from one event. The sender is
        /// the service itself.
        /// </summary>
        public void SetCartesianReferencePositionX(double value, string controllerId)
        {
            ISafetyAxisData axisModel = GetAxisData(controllerId);
            axisModel.CartesianReferencePositionX.CurrentValue = value.ToString(CultureInfo.InvariantCulture);
            CartesianReferencePositionChanged?.Invoke(
                this,
                new CartesianRefPosEventArgs( axisModel.CartesianReferencePositionX.Value,
                                              axisModel.CartesianReferencePositionY.Value,
                                              axisModel.CartesianReferencePositionZ.Value,
                                              controllerId,
                                              Validation.ReferencePositionValidationExtensions.ValidateReferencePosition(axisModel))
                );
        }

        /// <summary>
        /// Same pattern as SetCartesianReferencePositionX, applied to Y.
        /// </summary>
        public void SetCartesianReferencePositionY(double value, string controllerId)
        {
            ISafetyAxisData axisModel = GetAxisData(controllerId);
            axisModel.CartesianReferencePositionY.CurrentValue = value.ToString(CultureInfo.InvariantCulture);
            CartesianReferencePositionChanged?.Invoke(
                this,
                new CartesianRefPosEventArgs( axisModel.CartesianReferencePositionX.Value,
                                              axisModel.CartesianReferencePositionY.Value,
                                              axisModel.CartesianReferencePositionZ.Value,
                                              controllerId,
                                              Validation.ReferencePositionValidationExtensions.ValidateReferencePosition(axisModel))
                );
        }

        /// <summary>
        /// Same pattern as SetCartesianReferencePositionX, applied to Z.
        /// </summary>
        public void SetCartesianReferencePositionZ(double value, string controllerId)
        {
            ISafetyAxisData axisModel = GetAxisData(controllerId);
            axisModel.CartesianReferencePositionZ.CurrentValue = value.ToString(CultureInfo.InvariantCulture);
            CartesianReferencePositionChanged?.Invoke(
                this,
                new CartesianRefPosEventArgs( axisModel.CartesianReferencePositionX.Value,
                                              axisModel.CartesianReferencePositionY.Value,
                                              axisModel.CartesianReferencePositionZ.Value,
                                              controllerId,
                                              Validation.ReferencePositionValidationExtensions.ValidateReferencePosition(axisModel))
                );
        }

        /// <summary>
        /// Stores the group number as an invariant-culture string. Unlike the position setters, its
        /// event carries no validation result.
        /// </summary>
        public void SetReferenceGroup(uint value, uint axisId, string controllerId)
        {
            ISafetyAxis axisModel = GetAxisModel(axisId, controllerId);
            axisModel.ReferenceGroup.CurrentValue = value.ToString(CultureInfo.InvariantCulture);
            AxisReferenceGroupChanged?.Invoke(
                axisModel.AsReferencePositionDto(),
                new AxisReferenceGroupEventArgs( axisModel.ReferenceGroup.Value,
                                                 axisId,
                                                 controllerId)
                );
        }

        /// <summary>
        /// Per-controller axes data holding the Cartesian reference position; it is fetched on
        /// every call, not cached.
        /// </summary>
        private ISafetyAxisData GetAxisData(string controllerId)
        {
            return axisModelProvider.GetAxesData(controllerId);
        }

        /// <summary>
        /// Returns the first axis whose SafeGridAxisNumber equals axisId, so any later duplicates
        /// are never reached. Returns null when the list is missing or nothing matches, and each
        /// caller decides what that means.
        /// </summary>
        private ISafetyAxis GetAxisModel(uint axisId, string controllerId)
        {
            IEnumerable<ISafetyAxis> axisModels = GetAxisModels(controllerId);
            if (axisModels == null)
            {
                return null;
            }
            return axisModels.FirstOrDefault(axisModel => axisModel.SafeGridAxisNumber == axisId);
        }

        /// <summary>
        /// GetAxisModel and both GetUsedMaster methods turn a null list from here into a null
        /// result.
        /// </summary>
        private IEnumerable<ISafetyAxis> GetAxisModels(string controllerId)
        {
            return axisModelProvider.GetAxesList(controllerId);
        }
    }
}
