/*
 * Adds installed-option checks per controller in front of an inner space-monitoring service and
 * passes that service's change events through unchanged. Every method that changes spaces first
 * calls EvaluateOption, so one of two safety packages must be installed. A request for the
 * Cartesian range type also needs EvaluateOptionForCartesianSpaces, which only the
 * range-monitoring package satisfies. Read methods go straight to the inner service with no check.
 * When the option provider reports a change that is not an update, the proxy re-raises it and then
 * adjusts the stored spaces. It removes them all if neither package remains, or makes them all
 * axis-specific if only the package without range monitoring remains.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;

using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring.Filter;
using LanviTix.SafetyConfiguration.DTOs;

namespace LanviTix.SafetyConfiguration.AppServices
{
    [Export(typeof(ISpaceMonitoringAppServiceOptionProxy))]
    [SuppressMessage("SonarLint", "S110", Justification = "Inheritance tree required by interface.")]
    public class SpaceMonitoringAppServiceOptionProxy : ISpaceMonitoringAppServiceOptionProxy
    {
        /// <summary>
        /// Inner service that stores the spaces and raises every space event; the proxy holds no
        /// space state of its own.
        /// </summary>
        private readonly ISpaceMonitoringAppService coreService;
        /// <summary>
        /// Answers, for each controller, whether a given option package is installed, and is the
        /// source of the option-change notification handled in OnSafetyOptionsChanged.
        /// </summary>
        private readonly ISafetyOptionProvider safetyOptionProvider;
        [ImportingConstructor]
        public SpaceMonitoringAppServiceOptionProxy([Import(typeof(ISpaceMonitoringAppService))] ISpaceMonitoringAppService coreService,
            [Import(typeof(ISafetyOptionProvider))] ISafetyOptionProvider safetyOptionProvider)
        {
            this.coreService = coreService;
            this.safetyOptionProvider = safetyOptionProvider;

            // Subscribing here makes spaces follow option changes whether or not anyone subscribes
            // to the proxy's own SafetyOptionsChanged event.
            safetyOptionProvider.SafetyOptionsChanged += OnSafetyOptionsChanged;
        }

        /// <summary>
        /// These custom accessors hand each handler straight to coreService, so subscribers get
        /// coreService's sender and arguments and the proxy keeps no handler list for these events.
        /// </summary>
        public event EventHandler<SpaceEventArgs> IsProtectedSpaceChanged
        {
            add { coreService.IsProtectedSpaceChanged += value; }
            remove { coreService.IsProtectedSpaceChanged -= value; }
        }

        public event EventHandler<SpaceEventArgs> MaximumVelocityChanged
        {
            add { coreService.MaximumVelocityChanged += value; }
            remove { coreService.MaximumVelocityChanged -= value; }
        }

        public event EventHandler<SpaceEventArgs> MaximumVelocityValidIfChanged
        {
            add { coreService.MaximumVelocityValidIfChanged += value; }
            remove { coreService.MaximumVelocityValidIfChanged -= value; }
        }

        public event EventHandler<SpaceEventArgs> NameChanged
        {
            add { coreService.NameChanged += value; }
            remove { coreService.NameChanged -= value; }
        }

        public event EventHandler<SpaceEventArgs> RangeTypeChanged
        {
            add { coreService.RangeTypeChanged += value; }
            remove { coreService.RangeTypeChanged -= value; }
        }

        /// <summary>
        /// Unlike the forwarded events, this one belongs to the proxy and is raised only from
        /// OnSafetyOptionsChanged for changes that are not updates.
        /// </summary>
        public event EventHandler<SafetyOptionChangedEventArgs> SafetyOptionsChanged;

        public event EventHandler<SpaceEventArgs> SpaceActivationChanged
        {
            add { coreService.SpaceActivationChanged += value; }
            remove { coreService.SpaceActivationChanged -= value; }
        }

        public event EventHandler<SpaceEventArgs> StopAtBoundariesChanged
        {
            add { coreService.StopAtBoundariesChanged += value; }
            remove { coreService.StopAtBoundariesChanged -= value; }
        }

        public event EventHandler<SpaceEventArgs> StopOnMissingMasteringTestChanged
        {
            add { coreService.StopOnMissingMasteringTestChanged += value; }
            remove { coreService.StopOnMissingMasteringTestChanged -= value; }
        }

        /// <summary>
        /// The checks run in two stages: any space needs one of the two packages, and a Cartesian
        /// space needs the range-monitoring one. For example, a controller with only
        /// Safeoperation_SafeCartesian_SafeKinematic can add an Axisspecific space, but asking for
        /// a Cartesian one throws NotSupportedByOptionException before coreService is called.
        /// </summary>
        public void AddNewSpace(string controllerId, SpaceRangeType spaceRangeType)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("Space monitoring is only supported by SafeOperation and SafeRangeMonitoring option packages");
            }
            if (spaceRangeType == SpaceRangeType.Cartesian && !EvaluateOptionForCartesianSpaces(controllerId))
            {
                throw new NotSupportedByOptionException("Cartesian space monitoring is only supported by SafeOperation option packages");
            }
            coreService.AddNewSpace(controllerId, spaceRangeType);

        }

        /// <summary>
        /// None of the query methods check the installed options, so spaces can still be read after
        /// the packages are gone.
        /// </summary>
        public IEnumerable<ISafetySpaceDto> GetActiveSpaceDtos(string controllerId)
        {
            return coreService.GetActiveSpaceDtos(controllerId);
        }

        public ISafetySpaceDto GetSpaceDto(uint spaceNumber, string controllerId)
        {
            return coreService.GetSpaceDto(spaceNumber, controllerId);
        }

        public IEnumerable<ISafetySpaceDto> GetSpaceDtos(string controllerId)
        {
            return coreService.GetSpaceDtos(controllerId);
        }

        public IEnumerable<ISafetySpaceDto> GetSpaceDtos(string controllerId, ISpaceFilter filter)
        {
            return coreService.GetSpaceDtos(controllerId, filter);
        }

        public ISafetySpaceStoppingDto GetSpaceStoppingDto(uint spaceNumber, string controllerId)
        {
            return coreService.GetSpaceStoppingDto(spaceNumber, controllerId);
        }

        public ISafetySpaceVelocityDto GetSpaceVelocityDto(uint spaceNumber, string controllerId)
        {
            return coreService.GetSpaceVelocityDto(spaceNumber, controllerId);
        }

        public bool IsAxisSpecificSpaceDefault(uint spaceNumber, string controllerId)
        {
            return coreService.IsAxisSpecificSpaceDefault(spaceNumber, controllerId);
        }

        public bool IsCartesianSpaceDefault(uint spaceNumber, string controllerId)
        {
            return coreService.IsCartesianSpaceDefault(spaceNumber, controllerId);
        }

        /// <summary>
        /// The guard runs before anything is removed, so a controller without either package keeps
        /// its spaces and gets an exception.
        /// </summary>
        public void RemoveAllSpaces(string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("Space monitoring is only supported by SafeOperation and SafeRangeMonitoring option packages");
            }
            coreService.RemoveAllSpaces(controllerId);

            // After removal, range types are reset to a default that depends on the package. With
            // both packages installed, both branches run in this order and Cartesian, written
            // last, wins.
            if (safetyOptionProvider.IsSafetyOptionPackageInstalled(SafetyOptionType.Safeoperation_SafeCartesian_SafeKinematic, controllerId))
            {
                coreService.SetAllRangeTypes(SpaceRangeType.Axisspecific, controllerId);
            }
            if (safetyOptionProvider.IsSafetyOptionPackageInstalled(SafetyOptionType.Safeoperation_SafeCartesian_SafeKinematic_SafeRangeMonitoring, controllerId))
            {
                coreService.SetAllRangeTypes(SpaceRangeType.Cartesian, controllerId);
            }
        }

        /// <summary>
        /// Mirrors RemoveAllSpaces for a single space, resetting only this space's range type after
        /// it is removed.
        /// </summary>
        public void RemoveSpace(uint spaceNumber, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("Space monitoring is only supported by SafeOperation and SafeRangeMonitoring option packages");
            }

            coreService.RemoveSpace(spaceNumber, controllerId);

            if (safetyOptionProvider.IsSafetyOptionPackageInstalled(SafetyOptionType.Safeoperation_SafeCartesian_SafeKinematic, controllerId))
            {
                coreService.SetRangeType(SpaceRangeType.Axisspecific, spaceNumber, controllerId);
            }
            if (safetyOptionProvider.IsSafetyOptionPackageInstalled(SafetyOptionType.Safeoperation_SafeCartesian_SafeKinematic_SafeRangeMonitoring, controllerId))
            {
                coreService.SetRangeType(SpaceRangeType.Cartesian, spaceNumber, controllerId);
            }
        }

        /// <summary>
        /// Uses the same two-stage check as AddNewSpace, so one Cartesian request on a controller
        /// without range monitoring fails for all spaces at once.
        /// </summary>
        public void SetAllRangeTypes(SpaceRangeType newRangeType, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("Space monitoring is only supported by SafeOperation and SafeRangeMonitoring option packages");
            }
            if (newRangeType == SpaceRangeType.Cartesian && !EvaluateOptionForCartesianSpaces(controllerId))
            {
                throw new NotSupportedByOptionException("Cartesian space monitoring is only supported by SafeOperation option packages");
            }
            coreService.SetAllRangeTypes(newRangeType, controllerId);
        }

        public void SetMaximumVelocity(double newMaxVelocity, uint spaceNumber, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("Space monitoring is only supported by SafeOperation and SafeRangeMonitoring option packages");
            }
            coreService.SetMaximumVelocity(newMaxVelocity, spaceNumber, controllerId);
        }

        public void SetMaximumVelocityValidIf(SpaceVMaxValidIf vMaxValidIf, uint spaceNumber, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("Space monitoring is only supported by SafeOperation and SafeRangeMonitoring option packages");
            }
            coreService.SetMaximumVelocityValidIf(vMaxValidIf, spaceNumber, controllerId);
        }

        public void SetSpaceActivation(SpaceActivation newActivation, uint spaceNumber, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("Space monitoring is only supported by SafeOperation and SafeRangeMonitoring option packages");
            }
            coreService.SetSpaceActivation(newActivation, spaceNumber, controllerId);
            // A space returned to Unconfigured also gets its range type reset to the default the
            // packages allow: Cartesian when range monitoring is installed, axis-specific
            // otherwise. The reset runs after the activation is stored.
            if (newActivation == SpaceActivation.Unconfigured)
            {
                SpaceRangeType defaultType = EvaluateOptionForCartesianSpaces(controllerId) ? SpaceRangeType.Cartesian : SpaceRangeType.Axisspecific;
                coreService.SetRangeType(defaultType, spaceNumber, controllerId);
            }
        }

        public void SetSpaceName(string newName, uint spaceNumber, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("Space monitoring is only supported by SafeOperation and SafeRangeMonitoring option packages");
            }
            coreService.SetSpaceName(newName, spaceNumber, controllerId);
        }

        public void SetProtectedSpace(bool isProtected, uint spaceNumber, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("Space monitoring is only supported by SafeOperation and SafeRangeMonitoring option packages");
            }
            coreService.SetProtectedSpace(isProtected, spaceNumber, controllerId);
        }

        /// <summary>
        /// Same two-stage check as AddNewSpace; an axis-specific type is allowed under either
        /// package.
        /// </summary>
        public void SetRangeType(SpaceRangeType newRangeType, uint spaceNumber, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("Space monitoring is only supported by SafeOperation and SafeRangeMonitoring option packages");
            }
            if (newRangeType == SpaceRangeType.Cartesian && !EvaluateOptionForCartesianSpaces(controllerId))
            {
                throw new NotSupportedByOptionException("Cartesian space monitoring is only supported by SafeOperation option packages");
            }
            coreService.SetRangeType(newRangeType, spaceNumber, controllerId);
        }

        public void SetStopAtBoundaries(bool stopsAtBoundaries, uint spaceNumber, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("Space monitoring is only supported by SafeOperation and SafeRangeMonitoring option packages");
            }
            coreService.SetStopAtBoundaries(stopsAtBoundaries, spaceNumber, controllerId);
        }

        public void SetStopIfMasteringTestNotYetDone(bool stopIf, uint spaceNumber, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("Space monitoring is only supported by SafeOperation and SafeRangeMonitoring option packages");
            }
            coreService.SetStopIfMasteringTestNotYetDone(stopIf, spaceNumber, controllerId);
        }

        /// <summary>
        /// True when either package is installed. This is the guard in front of every method that
        /// changes spaces.
        /// </summary>
        public bool EvaluateOption(string controllerId)
        {
            return safetyOptionProvider.IsSafetyOptionPackageInstalled(SafetyOptionType.Safeoperation_SafeCartesian_SafeKinematic_SafeRangeMonitoring, controllerId) ||
                safetyOptionProvider.IsSafetyOptionPackageInstalled(SafetyOptionType.Safeoperation_SafeCartesian_SafeKinematic, controllerId);
        }

        /// <summary>
        /// Narrower than EvaluateOption: only the range-monitoring package allows Cartesian spaces.
        /// Whenever this is true, EvaluateOption is true as well.
        /// </summary>
        public bool EvaluateOptionForCartesianSpaces(string controllerId)
        {
            return safetyOptionProvider.IsSafetyOptionPackageInstalled(SafetyOptionType.Safeoperation_SafeCartesian_SafeKinematic_SafeRangeMonitoring, controllerId);
        }

        /// <summary>
        /// Update notifications are ignored completely. Other changes are re-raised first, with the
        /// original sender, so subscribers hear about the change before spaces are altered. With no
        /// package left, all spaces are removed and set to Cartesian. With only the package without
        /// range monitoring, all spaces become axis-specific. With range monitoring installed,
        /// spaces stay as they are.
        /// </summary>
        private void OnSafetyOptionsChanged(object sender, SafetyOptionChangedEventArgs e)
        {
            if (e.IsUpdate)
            {
                return;
            }
            SafetyOptionsChanged?.Invoke(sender, e);

            string controllerId = e.ControllerId;
            if (!EvaluateOption(controllerId))
            {
                // Calls coreService directly because here EvaluateOption is false, so the proxy's
                // own RemoveAllSpaces would throw NotSupportedByOptionException.
                coreService.RemoveAllSpaces(controllerId);
                coreService.SetAllRangeTypes(SpaceRangeType.Cartesian, controllerId);
                return;
            }
            if (!EvaluateOptionForCartesianSpaces(controllerId))
            {
                coreService.SetAllRangeTypes(SpaceRangeType.Axisspecific, controllerId);
            }
        }
    }
}
