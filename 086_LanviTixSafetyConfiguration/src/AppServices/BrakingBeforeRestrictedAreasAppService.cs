/*
 * Reads and toggles the BBRA enable flag of a controller and exposes its safety axes as BBRA axis
 * DTOs, built through MEF from two injected data providers. Each public call looks the
 * controller's data up afresh from a provider, so the service keeps no per-controller state of its
 * own. A missing BBRA record or axis list is reported as an ArgumentException, never as a null
 * result. Changing the flag raises ActivationChanged with the controller id and the model's
 * validation result, which is computed after the flag is written.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.BrakingBefore;
using LanviTix.SafetyConfiguration.DTOs;
using LanviTix.SafetyConfiguration.Validation;
using BelneVel.Interfaces.Safety;

namespace LanviTix.SafetyConfiguration.AppServices
{
    [Export(typeof(IBrakingBeforeRestrictedAreasAppService))]
    public class BrakingBeforeRestrictedAreasAppService : IBrakingBeforeRestrictedAreasAppService
    {
        /// <summary>
        /// Source of the per-controller axis lists; it is queried again on every axis lookup.
        /// </summary>
        private readonly ISafetyAxesDataProv axisModelProvider;
        private readonly IBrakingBeforeRestrictedAreaDataProvider bbraModelProvider;

        [ImportingConstructor]
        public BrakingBeforeRestrictedAreasAppService([Import] IBrakingBeforeRestrictedAreaDataProvider bbraModelProvider,
                                                      [Import] ISafetyAxesDataProv axisModelProvider)
        {
            this.bbraModelProvider = bbraModelProvider;
            this.axisModelProvider = axisModelProvider;
        }

        /// <summary>
        /// Raised with a null sender after every activate or deactivate, even when the flag already
        /// held the requested value.
        /// </summary>
        public event EventHandler<BrakeBeforeRestrictedAreasEventArgs> ActivationChanged;

        public void ActivateBrakingBeforeRestrictedAreas(string controllerId)
        {
            var bbraModel = this.GetBbraModel(controllerId);

            if (bbraModel == null)
            {
                throw new ArgumentException("BBRA data doesn't exist for given controller.");
            }

            // The flag is written before Validate runs, so the event reports the validity of the
            // new state.
            bbraModel.Enabled.CurrentBoolValue = true;
            this.ActivationChanged?.Invoke(null, new BrakeBeforeRestrictedAreasEventArgs(controllerId, bbraModel.Validate()));
        }

        public void DeactivateBrakingBeforeRestrictedAreas(string controllerId)
        {
            var bbraModel = this.GetBbraModel(controllerId);

            if (bbraModel == null)
            {
                throw new ArgumentException("BBRA data doesn't exist for given controller.");
            }

            bbraModel.Enabled.CurrentBoolValue = false;
            this.ActivationChanged?.Invoke(null, new BrakeBeforeRestrictedAreasEventArgs(controllerId, bbraModel.Validate()));
        }

        public bool GetActivationState(string controllerId)
        {
            var bbraModel = this.GetBbraModel(controllerId);

            if (bbraModel == null)
            {
                throw new ArgumentException("BBRA data doesn't exist for given controller.");
            }

            return bbraModel.Enabled.CurrentBoolValue;
        }

        public IBrakingBeforeRestrictedAreasAxisDto GetAxisDto(uint axisId, string controllerId)
        {
            var axisModel = this.GetAxisModel(axisId, controllerId);

            if (axisModel == null)
            {
                throw new ArgumentException("Required axis does not exist for the given controller");
            }

            return axisModel.AsBbraDto();
        }

        public string GetRobotName(uint axisId, string controllerId)
        {
            var axisModel = this.GetAxisModel(axisId, controllerId);

            if (axisModel == null)
            {
                throw new ArgumentException("Required axis does not exist for the given controller");
            }

            return axisModel.RobotName;
        }

        public IEnumerable<IBrakingBeforeRestrictedAreasAxisDto> GetUsedMasterAxisDtos(string controllerId)
        {
            var axisModels = this.GetAxisModels(controllerId);

            if (axisModels == null)
            {
                throw new ArgumentException("Axis data doesn't exist for given controller.");
            }

            // The query is deferred: the filter and the DTO conversion run each time the caller
            // enumerates, over the list fetched here. Only axes that are both used and master are
            // kept.
            return axisModels.Where(axisModel => axisModel.IsUsed && axisModel.IsMaster).Select(axisModel => axisModel.AsBbraDto());
        }

        private ISafetyAxis GetAxisModel(uint axisId, string controllerId)
        {
            var axisModels = this.GetAxisModels(controllerId);

            // Returns the first axis whose SafeGridAxisNumber equals axisId; for example, axisId 3
            // picks the first axis numbered 3. The result is null when the controller has no list
            // or no axis matches, and callers turn that into an ArgumentException.
            return axisModels?.FirstOrDefault(axisModel => axisModel.SafeGridAxisNumber == axisId);
        }

        private IEnumerable<ISafetyAxis> GetAxisModels(string controllerId)
        {
            return axisModelProvider.GetAxesList(controllerId);
        }

        private ISafetyBrakeBeforeRestrictedAreasData GetBbraModel(string controllerId)
        {
            return this.bbraModelProvider.GetBbraData(controllerId);
        }
    }
}
