/*
 * Shows a cartesian safety space in an "ignored" look while its space signal is inactive, and in
 * its own look while the signal is active. ApplyTo builds an instance whose constructor resolves
 * services through IoC, finds the space's settings and signal, and subscribes to signal and
 * visibility events. It then records the original materials and visibility and applies the ignored
 * look unless the signal is already active. Signal changes switch between the two looks, and
 * visibility changes for the same controller refresh the ignored look. Dispose unsubscribes and
 * puts the recorded appearance back.
 */
using System;
using LanviTix.CellDiagram.Extension;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.SimComponents;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
using LanviTix.SafetySignals;
using LanviTix.SafetySignalsCore;
using Create = TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration._3D.SpaceMonitoring
{
    internal sealed class SignalSpaceAppearance : IDisposable
    {
        #region Fields

        private readonly TelveVo.Create3D.IRenderService renderService;

        private readonly ISafetySpaceDto safetySpaceDto;

        private readonly ISignal3DVisibilityManager signal3DVisibilityManager;

        private readonly CartesianSpaceComponentAdapter spaceAdapter;

        private readonly ISpaceMonitoringFeatureMaterial spaceMaterials;

        private readonly ISafetySignal spaceSignal;

        /// <summary>
        /// Recorded once in the constructor from the space component; RestoreOriginalAppearance
        /// writes it back as the edge material.
        /// </summary>
        private TelveVo.Create3D.IMaterial originalEdgeMaterial;

        private bool originalSpaceVisibility;

        /// <summary>
        /// Taken from the block rather than the space component, and restored as the surface
        /// material.
        /// </summary>
        private TelveVo.Create3D.IMaterial originalSurfaceMaterial;

        #endregion

        /// <summary>
        ///     Initializes a new instance of the <see cref="SignalSpaceAppearance" /> class.
        /// </summary>
        /// <param name="spaceAdapter">The space adapter.</param>
        private SignalSpaceAppearance(CartesianSpaceComponentAdapter spaceAdapter)
        {
            this.spaceAdapter = spaceAdapter;

            Create.IApplication application = IoC.Get<Create.IApplication>();
            renderService = IoC.Get<Create.IRenderService>();
            spaceMaterials = IoC.Get<ISpaceMonitoringFeatureMaterial>();
            ISpaceMonitoringAppServiceOptionProxy spaceMonitoringService = IoC.Get<ISpaceMonitoringAppServiceOptionProxy>();
            safetySpaceDto = spaceMonitoringService.GetSpaceDto(this.spaceAdapter.SpaceNumber, this.spaceAdapter.ControllerId);
            signal3DVisibilityManager = IoC.Get<ISignal3DVisibilityManager>();
            // Subscriptions are made here and removed only in Dispose, so an instance that is
            // never disposed keeps receiving events.
            signal3DVisibilityManager.VisibilityStateChanged += Signal3DVisibilityManagerChanged;
            spaceSignal = GetSpaceSignal(application, spaceAdapter.ControllerId, spaceAdapter.SpaceNumber);
            spaceSignal.SignalChanged += SpaceSignalSignalChanged;
            // This must come before SetDeactivatedSignalAppearance. Recording afterwards would
            // store the ignored materials, and Dispose would then restore those instead of the
            // originals.
            MemorizeOriginalAppearance();
            if (IsSignalActive)
            {
                return;
            }

            SetDeactivatedSignalAppearance();
        }

        #region Public Methods and Operators

        /// <summary>
        ///     Unsubscribes from the signal events and restores the original appearance.
        /// </summary>
        public void Dispose()
        {
            signal3DVisibilityManager.VisibilityStateChanged -= Signal3DVisibilityManagerChanged;
            spaceSignal.SignalChanged -= SpaceSignalSignalChanged;
            // Events are detached first, so no handler of this instance can apply the ignored look
            // again after the original look is restored.
            RestoreOriginalAppearance();
        }

        #endregion

        #region Properties

        private bool IsDeactivatedSignalVisible => signal3DVisibilityManager.GetVisibilityState(spaceAdapter.ControllerId);

        /// <summary>
        /// The space is active when the signal value is positive or the space is activated
        /// unconditionally. A value of 0 with unconditional activation still counts as active.
        /// </summary>
        private bool IsSignalActive =>
            spaceSignal.CurrentState.SignalValue > 0 || safetySpaceDto.Activation == SpaceActivation.Unconditionally;

        #endregion

        #region Methods

        /// <summary>
        ///     Applies the signal dependent appearance to the space.
        /// </summary>
        /// <param name="spaceAdapter">The space adapter.</param>
        public static SignalSpaceAppearance ApplyTo(CartesianSpaceComponentAdapter spaceAdapter)
        {
            return new SignalSpaceAppearance(spaceAdapter);
        }

        private static ISafetySignal GetSpaceSignal(Create.IApplication application, string controllerId, uint spaceNumber)
        {
            var robot = application.GetSimRobotComponent(controllerId).GetRobot();
            SpaceSignalCache safeFieldSignalCache = SpaceSignalCache.For(robot);
            // The unsigned space number is cast without overflow checking, so numbers above
            // int.MaxValue wrap to negative ints. Ordinary values such as 3 pass through as 3.
            return safeFieldSignalCache.TakeSignal(unchecked((int)spaceNumber));
        }

        /// <summary>
        ///     Memorizes the original appearance.
        /// </summary>
        private void MemorizeOriginalAppearance()
        {
            originalSurfaceMaterial = spaceAdapter.Block.GetMaterial();
            originalSpaceVisibility = spaceAdapter.SpaceComponent.IsVisible;
            originalEdgeMaterial = spaceAdapter.SpaceComponent.GetMaterial();
        }

        /// <summary>
        ///     Restores the original material and visibility.
        /// </summary>
        private void RestoreOriginalAppearance()
        {
            spaceAdapter.SpaceComponent.IsVisible = originalSpaceVisibility;
            SetMaterials(originalEdgeMaterial, originalSurfaceMaterial);
        }

        /// <summary>
        ///     Sets ignored space visibility and material.
        /// </summary>
        private void SetDeactivatedSignalAppearance()
        {
            // When the controller's visibility state is on, the space stays visible with the
            // ignored edge and surface materials. Otherwise the space is only hidden, and its
            // materials are left untouched.
            if (IsDeactivatedSignalVisible)
            {
                spaceAdapter.SpaceComponent.IsVisible = true;
                Create.IMaterial ignoredSpaceEdgesMaterial = spaceMaterials.IgnoredSpaceEdgesMaterial;
                Create.IMaterial ignoredSpaceSurfaceMaterial = spaceMaterials.IgnoredSpaceSurfaceMaterial;
                SetMaterials(ignoredSpaceEdgesMaterial, ignoredSpaceSurfaceMaterial);
            }
            else
            {
                spaceAdapter.SpaceComponent.IsVisible = false;
            }
        }

        /// <summary>
        ///     Sets material on the components.
        /// </summary>
        /// <param name="edgeMaterial"> The edge material. </param>
        /// <param name="surfaceMaterial"> The surface material. </param>
        private void SetMaterials(Create.IMaterial edgeMaterial, Create.IMaterial surfaceMaterial)
        {
            // Each material is set only when it differs according to Equals. At most one render is
            // requested per call, and none if both materials already match.
            bool isMaterialChanged = false;
            if (!Equals(spaceAdapter.SpaceComponent.GetMaterial(), edgeMaterial))
            {
                spaceAdapter.SpaceComponent.SetMaterial(edgeMaterial);
                isMaterialChanged = true;
            }

            if (!Equals(spaceAdapter.Block.GetMaterial(), surfaceMaterial))
            {
                spaceAdapter.Block.SetMaterial(surfaceMaterial);
                isMaterialChanged = true;
            }

            if (isMaterialChanged)
            {
                renderService.RequestRender();
            }
        }

        private void Signal3DVisibilityManagerChanged(object sender, Signal3DVisibilityStateEventArgs args)
        {
            if (!args.ControllerId.Equals(spaceAdapter.ControllerId))
            {
                return;
            }

            // An active space keeps its current look, so a visibility change matters only for
            // inactive spaces.
            if (IsSignalActive)
            {
                return;
            }

            SetDeactivatedSignalAppearance();
        }

        /// <summary>
        /// Reads the state from the event arguments rather than from CurrentState. The active
        /// branch also restores the recorded visibility, so a space hidden by the ignored look
        /// reappears.
        /// </summary>
        private void SpaceSignalSignalChanged(object sender, SafetySignalChangedEventArgs args)
        {
            // Any value above zero, or an unconditional activation, counts as active; otherwise the ignored look applies.
            if (args.SignalState.SignalValue > 0 || safetySpaceDto.Activation == SpaceActivation.Unconditionally)
            {
                RestoreOriginalAppearance();
            }
            else
            {
                SetDeactivatedSignalAppearance();
            }
        }

        #endregion
    }
}
