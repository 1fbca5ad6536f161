/*
 * Switches a tool's 3D look according to which tool number the robot's tool signal currently
 * carries. The constructor resolves its services through IoC, subscribes to visibility-state
 * changes and to the tool signal, and records the tool's visibility and each sphere's material. It
 * then applies the deactivated look if the signal is not this tool's number. While deactivated,
 * the spheres get the ignored material and the tool is shown if the visibility manager allows it
 * for the controller; otherwise the tool is hidden. When the signal matches the tool number, the
 * recorded look is put back. Dispose unsubscribes, restores the recorded look and clears the
 * cache, so the owner must dispose to undo the changes.
 */
using Caliburn.Micro;
using LanviTix.CellDiagram.Extension;
using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;
using LanviTix.SafetySignals;
using LanviTix.SafetySignalsCore;
using System;
using System.Collections.Generic;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration._3D.Tools
{
    internal sealed class SignalToolAppearance : IDisposable
    {
        public void Dispose()
        {
            // Handlers are detached before restoring, so a late event cannot reapply the
            // deactivated look afterwards.
            signal3DVisibilityManager.VisibilityStateChanged -= Signal3DVisibilityManagerChanged;
            toolSignal.SignalChanged -= ToolSignal_SignalChanged;
            RestoreOriginalAppearance();
            originalSphereMaterialCache.Clear();
        }


        public static SignalToolAppearance ApplyTo(ToolComponentAdapter toolAdapter)
        {
            return new SignalToolAppearance(toolAdapter);
        }

        private SignalToolAppearance(ToolComponentAdapter toolAdapter)
        {
            this.toolAdapter = toolAdapter;

            var application = IoC.Get<IApplication>();
            sphereMaterials = IoC.Get<ISphereFeatureMaterial>();
            signal3DVisibilityManager = IoC.Get<ISignal3DVisibilityManager>();

            signal3DVisibilityManager.VisibilityStateChanged += Signal3DVisibilityManagerChanged;

            // The signal is resolved through the robot of the tool's controller, so the tool
            // follows that robot's tool signal.
            toolSignal = ToolSignalCache.For(
                    application.GetSimRobotComponent(toolAdapter.ControllerId)
                    .GetRobot())
                .TakeSignal();
            toolSignal.SignalChanged += ToolSignal_SignalChanged;

            // This must run before SetDeactivatedSignalAppearance. Otherwise the ignored material
            // would be recorded as the original and put back on restore.
            MemorizeOriginalAppearance();

            if (!IsSignalActive)
            {
                SetDeactivatedSignalAppearance();
            }
        }

        private void MemorizeOriginalAppearance()
        {
            originalVisibility = toolAdapter.ToolComponent.IsVisible;

            foreach (var sphereAdapter in toolAdapter.SphereAdapters)
            {
                originalSphereMaterialCache[sphereAdapter] = sphereAdapter.GetMaterial();
            }
        }

        /// <summary>
        /// Active means the signal value equals this tool's number. For example, with ToolNumber 2
        /// the tool is active only while the signal carries 2.
        /// </summary>
        private bool IsSignalActive => toolSignal.CurrentState.SignalValue == toolAdapter.ToolNumber;

        private bool IsDeactivatedSignalVisible => signal3DVisibilityManager.GetVisibilityState(toolAdapter.ControllerId);

        private void RestoreOriginalAppearance()
        {
            foreach (var sphereMaterialEntry in originalSphereMaterialCache)
            {
                sphereMaterialEntry.Key.SetMaterial(sphereMaterialEntry.Value);
            }

            toolAdapter.ToolComponent.IsVisible = originalVisibility;
        }

        private void SetDeactivatedSignalAppearance()
        {
            if (IsDeactivatedSignalVisible)
            {
                foreach (var sphereAdapter in toolAdapter.SphereAdapters)
                {
                    sphereAdapter.SetMaterial(sphereMaterials.IgnoredSphereMaterial);
                }

                toolAdapter.ToolComponent.IsVisible = true;
                
            }
            else
            {
                toolAdapter.ToolComponent.IsVisible = false;
            }
        }

        /// <summary>
        /// Only changes for this tool's controller matter.
        /// </summary>
        private void Signal3DVisibilityManagerChanged(object sender, Signal3DVisibilityStateEventArgs args)
        {
            if (!args.ControllerId.Equals(toolAdapter.ControllerId))
            {
                return;
            }

            // While the tool is active its original look stays untouched, whatever the visibility
            // setting is.
            if (IsSignalActive)
            {
                return;
            }

            SetDeactivatedSignalAppearance();
        }

        private void ToolSignal_SignalChanged(object sender, SafetySignalChangedEventArgs args)
        {

            // This uses the state carried in the event rather than CurrentState.
            if (args.SignalState.SignalValue == toolAdapter.ToolNumber)
            {
                RestoreOriginalAppearance();
            }
            else
            {
                SetDeactivatedSignalAppearance();
            }
        }

        private readonly ISignal3DVisibilityManager signal3DVisibilityManager;
        private bool originalVisibility;
        /// <summary>
        /// Filled once at construction, so restoring covers only the spheres that existed at that
        /// time.
        /// </summary>
        private readonly Dictionary<SphereGeometryAdapter, IMaterial> originalSphereMaterialCache = new Dictionary<SphereGeometryAdapter, IMaterial>();
        private readonly ISphereFeatureMaterial sphereMaterials;
        private readonly ToolComponentAdapter toolAdapter;
        private readonly ISafetySignal toolSignal;
    }
}
