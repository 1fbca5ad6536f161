/*
 * Puts a licence gate in front of the reference position service. Each call except GetRobotName
 * first checks that the controller has the All, SafeOperation or SafeRangeMonitored safety option
 * package, and throws NotSupportedByOptionException otherwise; calls that pass go unchanged to the
 * core service. The three change events are not raised here: their add and remove accessors attach
 * handlers straight to the core service, so subscribers get the core's events and senders. The
 * proxy also listens to the option provider. When a non-update option change leaves none of the
 * three packages installed, it forwards the change and then resets that controller's reference
 * data on the core.
 */
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;
using LanviTix.SafetyConfiguration.Contracts.ReferencePosition;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace LanviTix.SafetyConfiguration.AppServices
{
    /// <summary>
    /// Exported only under the proxy contract even though it also implements
    /// IReferencePositionAppService, so it does not satisfy its own constructor import of that
    /// contract.
    /// </summary>
    [Export(typeof(IReferencePositionAppServiceOptionProxy))]
    public class ReferencePositionAppServiceOptionProxy : IReferencePositionAppServiceOptionProxy, IReferencePositionAppService
    {
        private readonly IReferencePositionAppService coreService;
        private readonly ISafetyOptionProvider optionManager;

        #region Constructor

        /// <summary>
        /// The subscription made here means resets on package removal can happen as soon as MEF
        /// creates the proxy, even before any of its methods is called.
        /// </summary>
        [ImportingConstructor]
        public ReferencePositionAppServiceOptionProxy(
            [Import(typeof(ISafetyOptionProvider))]
            ISafetyOptionProvider optionManager,
            [Import(typeof(IReferencePositionAppService))]
            IReferencePositionAppService coreService)
        {
            this.optionManager = optionManager;
            this.coreService = coreService;

            optionManager.SafetyOptionsChanged += OnSafetyOptionsChanged;
        }

        #endregion

        #region Events

        /// <summary>
        /// No backing delegate exists in the proxy: adding or removing a handler here changes the
        /// core's list. Events that the core raises during the reset in OnSafetyOptionsChanged
        /// therefore reach these subscribers too.
        /// </summary>
        public event EventHandler<AxisReferenceGroupEventArgs> AxisReferenceGroupChanged
        {
            add
            {
                coreService.AxisReferenceGroupChanged += value;
            }
            remove
            {
                coreService.AxisReferenceGroupChanged -= value;
            }
        }

        public event EventHandler<AxisReferencePositionEventArgs> AxisReferencePositionChanged
        {
            add
            {
                coreService.AxisReferencePositionChanged += value;
            }
            remove
            {
                coreService.AxisReferencePositionChanged -= value;
            }
        }

        public event EventHandler<CartesianRefPosEventArgs> CartesianReferencePositionChanged
        {
            add
            {
                coreService.CartesianReferencePositionChanged += value;
            }
            remove
            {
                coreService.CartesianReferencePositionChanged -= value;
            }
        }

        /// <summary>
        /// This event contains all relevant data. ControllerId is used as identifier of the respective controller.
        /// </summary>
        public event EventHandler<SafetyOptionChangedEventArgs> SafetyOptionsChanged;

        #endregion

        #region Methods

        /// <summary>
        /// Gate first, then delegate; the core can still throw ArgumentException when the axis does
        /// not exist.
        /// </summary>
        public IReferencePositionAxisDto GetAxisDto(uint axisId, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("The reference position feature is only supported by SafeOperation and SafeRangeMonitored option packages.");
            }

            return coreService.GetAxisDto(axisId, controllerId);
        }

        /// <summary>
        /// Gets the Cartesian reference position DTO for the given controller ID.
        /// </summary>
        public ICartesianReferencePositionDto GetCartesianReferencePositionDto(string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("The reference position feature is only supported by SafeOperation and SafeRangeMonitored option packages.");
            }

            return coreService.GetCartesianReferencePositionDto(controllerId);
        }

        /// <summary>
        /// Not gated, so the robot name is returned even when no qualifying package is installed.
        /// </summary>
        public string GetRobotName(uint axisId, string controllerId)
        {
            return coreService.GetRobotName(axisId, controllerId);
        }

        /// <summary>
        /// Gated; a null from the core, for a controller without an axis list, passes through
        /// unchanged.
        /// </summary>
        public IEnumerable<IReferencePositionAxisDto> GetUsedMasterAxisDtos(string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("The reference position feature is only supported by SafeOperation and SafeRangeMonitored option packages.");
            }

            return coreService.GetUsedMasterAxisDtos(controllerId);
        }

        public IEnumerable<IReferencePositionAxisDto> GetUsedMasterAxisDtosOfReferenceGroup(uint referenceGroup, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("The reference position feature is only supported by SafeOperation and SafeRangeMonitored option packages.");
            }

            return coreService.GetUsedMasterAxisDtosOfReferenceGroup( referenceGroup, controllerId);
        }

        /// <summary>
        /// Gated like the setters, so callers cannot reset while the package is missing. The
        /// option-change handler calls the core directly for that case.
        /// </summary>
        public void ResetToDefault(string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("The reference position feature is only supported by SafeOperation and SafeRangeMonitored option packages.");
            }

            coreService.ResetToDefault(controllerId);
        }

        /// <summary>
        /// All four setters follow the same gate-then-delegate pattern, so a missing package means
        /// nothing is written and no event is raised.
        /// </summary>
        public void SetAxisReferencePosition(double value, uint axisId, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("The reference position feature is only supported by SafeOperation and SafeRangeMonitored option packages.");
            }

            coreService.SetAxisReferencePosition(value, axisId, controllerId);
        }

        public void SetCartesianReferencePositionX(double value, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("The reference position feature is only supported by SafeOperation and SafeRangeMonitored option packages.");
            }

            coreService.SetCartesianReferencePositionX(value, controllerId);
        }

        public void SetCartesianReferencePositionY(double value, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("The reference position feature is only supported by SafeOperation and SafeRangeMonitored option packages.");
            }

            coreService.SetCartesianReferencePositionY(value, controllerId);
        }

        public void SetCartesianReferencePositionZ(double value, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("The reference position feature is only supported by SafeOperation and SafeRangeMonitored option packages.");
            }

            coreService.SetCartesianReferencePositionZ(value, controllerId);
        }

        public void SetReferenceGroup(uint value, uint axisId, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("The reference position feature is only supported by SafeOperation and SafeRangeMonitored option packages.");
            }

            coreService.SetReferenceGroup(value, axisId, controllerId);
        }

        /// <summary>
        /// Asked on each call rather than cached, so it follows option changes at once. For
        /// example, a controller with only SafeRangeMonitored passes, and one with none of All,
        /// SafeOperation or SafeRangeMonitored fails. Being public, it lets callers test before
        /// calling a gated method instead of catching the exception.
        /// </summary>
        public bool EvaluateOption(string controllerId)
        {
            return optionManager.IsSafetyOptionPackageInstalled(SafetyOptionType.All, controllerId)
                || optionManager.IsSafetyOptionPackageInstalled(SafetyOptionType.SafeOperation, controllerId)
                || optionManager.IsSafetyOptionPackageInstalled(SafetyOptionType.SafeRangeMonitored, controllerId);
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Update notifications are dropped entirely: they are neither forwarded nor checked.
        /// </summary>
        private void OnSafetyOptionsChanged(object sender, SafetyOptionChangedEventArgs e)
        {
            if ( e.IsUpdate)
            {
                // Not relevant for other services
                return;
            }

            // Always forward
            SafetyOptionsChanged?.Invoke(sender, e);

            // Reset to default only if option package becomes deactivated
            string controllerId = e.ControllerId;
            // Calls coreService rather than this.ResetToDefault, because the proxy's own method
            // would throw here, the gate having just reported the package missing.
            // SafetyOptionsChanged subscribers were notified before this point, so the reference
            // events raised by the reset reach them afterwards.
            if (!EvaluateOption(controllerId))
            {
                coreService.ResetToDefault(controllerId);
            }
        }

        #endregion
    }
}
