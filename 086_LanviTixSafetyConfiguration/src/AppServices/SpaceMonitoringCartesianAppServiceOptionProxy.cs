using System;
using System.ComponentModel.Composition;
using Syritia.Components;
using BelneVel.CoreUtil;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;

namespace LanviTix.SafetyConfiguration.AppServices
{
    /// <summary>
    /// Guards every Cartesian space call of the core service behind the CollabSpeed option check
    /// and clears all spaces of a controller when that option is no longer installed.
    /// </summary>
    [Export(typeof(ISpaceMonitoringCartesianAppServiceOptionProxy))]
    public class SpaceMonitoringCartesianAppServiceOptionProxy
        : ISpaceMonitoringCartesianAppServiceOptionProxy
    {
        #region Fields

        /// <summary>
        /// All events except SafetyOptionsChanged are forwarded to this service, so subscribers
        /// attach directly to the core service.
        /// </summary>
        private readonly ISpaceMonitoringCartesianAppService coreService;

        private readonly ISafetyOptionProvider safetyOptionProvider;

        #endregion // Fields

        #region CTor

        [ImportingConstructor]
        public SpaceMonitoringCartesianAppServiceOptionProxy(
            [Import(typeof(ISpaceMonitoringCartesianAppService))]
            ISpaceMonitoringCartesianAppService coreService,
            [Import(typeof(ISafetyOptionProvider))]
            ISafetyOptionProvider safetyOptionProvider
            )
        {
            // The subscription made below is never removed, so the option provider keeps this
            // instance alive for as long as the provider lives.
            this.coreService = coreService;
            this.safetyOptionProvider = safetyOptionProvider;
            this.safetyOptionProvider.SafetyOptionsChanged += OnSafetyOptionsChanged;
        }

        #endregion // CTor

        #region ISpaceMonitoringCartesianAppService

        /// <summary>
        /// Raised when the Cartesian Space Origin Orientation has been changed.
        /// </summary>
        public event EventHandler<CartesianSpaceEventArgs> OriginOrientationChanged
        {
            // Handlers are added to the core service rather than stored here, so events raised by
            // the core service reach callers of this proxy without passing through the option
            // check.
            add => this.coreService.OriginOrientationChanged += value;
            remove => this.coreService.OriginOrientationChanged -= value;
        }
        /// <summary>
        /// Raised when the Cartesian Space Origin Position has been changed.
        /// </summary>
        public event EventHandler<CartesianSpaceEventArgs> OriginPositionChanged
        {
            add => this.coreService.OriginPositionChanged += value;
            remove => this.coreService.OriginPositionChanged -= value;
        }

        /// <summary>
        /// Raised when the safety option packages have changed.
        /// </summary>
        public event EventHandler<SafetyOptionChangedEventArgs> SafetyOptionsChanged;

        /// <summary>
        /// Raised when the Size of the Cartesian Space has been changed.
        /// </summary>
        public event EventHandler<CartesianSpaceEventArgs> SizeChanged
        {
            add => this.coreService.SizeChanged += value;
            remove => this.coreService.SizeChanged -= value;
        }
        /// <summary>
        /// Raised when the Workspace Reference has been changed.
        /// </summary>
        public event EventHandler<CartesianSpaceEventArgs> WorkspaceReferenceChanged
        {
            add => this.coreService.WorkspaceReferenceChanged += value;
            remove => this.coreService.WorkspaceReferenceChanged -= value;
        }

        /// <summary>
        /// Gets the Cartesian Space Origin Orientation DTO.
        /// </summary>
        /// <param name="spaceNumber">The index of the Cartesian space.</param>
        /// <param name="controllerId">The id of the controller.</param>
        /// <returns>The Cartesian Space Origin Orientation DTO.</returns>
        /// <exception cref="NotSupportedByOptionException">The Cartesian space monitoring is not supported by the safety option package.</exception>
        public ISafetySpaceCartesianOriginOrientationDto GetCartesianSpaceOriginOrientationDto(
            uint spaceNumber, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                // Checked before forwarding, so an unsupported controller never reaches the core
                // service and nothing is read.
                throw new NotSupportedByOptionException(
                    "Cartesian space monitoring is only supported by SafeOperation option packages");
            }
            return this.coreService.GetCartesianSpaceOriginOrientationDto(spaceNumber, controllerId);
        }
        /// <summary>
        /// Gets the Cartesian Space Origin Position DTO.
        /// </summary>
        /// <param name="spaceNumber">The index of the Cartesian space.</param>
        /// <param name="controllerId">The id of the controller.</param>
        /// <returns>The Cartesian Space Origin Position DTO.</returns>
        /// <exception cref="NotSupportedByOptionException">The Cartesian space monitoring is not supported by the safety option package.</exception>
        public ISafetySpaceCartesianOriginPositionDto GetCartesianSpaceOriginPositionDto(
            uint spaceNumber, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "Cartesian space monitoring is only supported by SafeOperation option packages");
            }
            return this.coreService.GetCartesianSpaceOriginPositionDto(spaceNumber, controllerId);
        }
        /// <summary>
        /// Gets the Cartesian Space Size DTO.
        /// </summary>
        /// <param name="spaceNumber">The index of the Cartesian space.</param>
        /// <param name="controllerId">The id of the controller.</param>
        /// <returns>The Cartesian Space Size DTO.</returns>
        /// <exception cref="NotSupportedByOptionException">The Cartesian space monitoring is not supported by the safety option package.</exception>
        public ISafetySpaceCartesianSizeDto GetCartesianSpaceSizeDto(uint spaceNumber, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "Cartesian space monitoring is only supported by SafeOperation option packages");
            }
            return this.coreService.GetCartesianSpaceSizeDto(spaceNumber, controllerId);
        }
        /// <summary>
        /// Reading the default state is gated like the getters, so callers cannot use it to probe a
        /// controller without the option.
        /// </summary>
        public bool IsCartesianSpaceDefault(uint spaceNumber, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "Cartesian space monitoring is only supported by SafeOperation option packages");
            }
            return this.coreService.IsCartesianSpaceDefault(spaceNumber, controllerId);
        }
        /// <summary>
        /// Resets all Cartesian Spaces to their defaults.
        /// </summary>
        /// <param name="controllerId">The id of the controller.</param>
        /// <exception cref="NotSupportedByOptionException">The Cartesian space monitoring is not supported by the safety option package.</exception>
        public void ResetAllCartesianSpaces(string controllerId)
        {
            // Resetting is gated too; the only reset that bypasses the check is the one in
            // OnSafetyOptionsChanged.
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "Cartesian space monitoring is only supported by SafeOperation option packages");
            }
            this.coreService.ResetAllCartesianSpaces(controllerId);
        }
        /// <summary>
        /// Resets a Cartesian Space to its defaults.
        /// </summary>
        /// <param name="spaceNumber">The index of the Cartesian space.</param>
        /// <param name="controllerId">The id of the controller.</param>
        /// <exception cref="NotSupportedByOptionException">The Cartesian space monitoring is not supported by the safety option package.</exception>
        public void ResetCartesianSpace(uint spaceNumber, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "Cartesian space monitoring is only supported by SafeOperation option packages");
            }
            this.coreService.ResetCartesianSpace(spaceNumber, controllerId);
        }
        /// <summary>
        /// The bounds are passed through without comparing them against the minimum point.
        /// </summary>
        public void SetMaximumPoint(double xMax, double yMax, double zMax,
            uint spaceNumber, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "Cartesian space monitoring is only supported by SafeOperation option packages");
            }
            this.coreService.SetMaximumPoint(xMax, yMax, zMax, spaceNumber, controllerId);
        }
        public void SetMinimumPoint(double xMin, double yMin, double zMin,
            uint spaceNumber, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "Cartesian space monitoring is only supported by SafeOperation option packages");
            }
            this.coreService.SetMinimumPoint(xMin, yMin, zMin, spaceNumber, controllerId);
        }
        public void SetOriginOrientation(double originA, double originB, double originC,
            uint spaceNumber, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "Cartesian space monitoring is only supported by SafeOperation option packages");
            }
            this.coreService.SetOriginOrientation(originA, originB, originC, spaceNumber, controllerId);
        }
        public void SetOriginPosition(double originX, double originY, double originZ,
            uint spaceNumber, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "Cartesian space monitoring is only supported by SafeOperation option packages");
            }
            this.coreService.SetOriginPosition(originX, originY, originZ, spaceNumber, controllerId);
        }
        public void SetWorkspaceReference(SpaceReferenceSystem newReference,
            uint spaceNumber, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "Cartesian space monitoring is only supported by SafeOperation option packages");
            }
            this.coreService.SetWorkspaceReference(newReference, spaceNumber, controllerId);
        }
        #endregion // ISpaceMonitoringCartesianAppService

        #region Methods

        /// <summary>
        /// Evaluates if the SafeOperation option package is installed.
        /// </summary>
        /// <param name="controllerId">The id of the controller.</param>
        /// <returns>True if the SafeOperation option package is installed.</returns>
        public bool EvaluateOption(string controllerId)
            => this.safetyOptionProvider.IsSafetyOptionPackageInstalled(SafetyOptionType.CollabSpeed, controllerId);

        /// <summary>
        /// Update notifications are ignored entirely: neither forwarded nor used to reset spaces.
        /// </summary>
        private void OnSafetyOptionsChanged(object sender, SafetyOptionChangedEventArgs e)
        {
            if (e.IsUpdate)
            {
                return;
            }

            // Subscribers hear about the change before the spaces are reset, so the reset's own
            // size and position events arrive after this one.
            this.SafetyOptionsChanged?.Invoke(sender, e);

            var controllerId = e.ControllerId;
            // Calls the core service directly, because the guarded reset on this proxy would throw
            // once the option is gone.
            if (!EvaluateOption(controllerId))
            {
                this.coreService.ResetAllCartesianSpaces(controllerId);
            }
        }

        #endregion // Methods
    }
}
