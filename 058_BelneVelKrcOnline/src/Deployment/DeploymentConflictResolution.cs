/*
 * Offers named ways to resolve a deployment conflict. Each resolution carries a title, a
 * description and a default flag. Calling Resolve runs the subclass's ResolveOverride and then
 * raises one static event. ReassignController asks the online selection for a device that matches
 * the controller's display name, type and firmware version. It hands the known device info in as a
 * hint and stores the chosen device on the controller. Errors in that step are only traced, so
 * listeners are still notified afterwards.
 */
using System;
using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.KrcOnline.Deployment.ViewModel;
using BelneVel.KrcOnline.OnlineSelection;

namespace BelneVel.KrcOnline.Deployment
{
    public abstract class DeploymentConflictResolution
    {
        protected DeploymentConflictResolution(string title, string description)
        {
            Title = title;
            Description = description;
        }

        public string Description { get; set; }

        public bool IsDefault { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// Static, so one subscription hears resolutions from every instance; the sender is the
        /// resolution that ran.
        /// </summary>
        public static event EventHandler ConflictResolved;

        public void Resolve()
        {
            // Runs before the event so listeners see the state the override left behind.
            this.ResolveOverride();
            ConflictResolved?.Invoke(this, EventArgs.Empty);
        }

        public abstract void ResolveOverride();
    }

    internal class ReassignController : DeploymentConflictResolution
    {
        private readonly KeyValuePair<IDeviceController, FullDeviceInfo> matchedController;
        private readonly IOnlineSelection onlineSelection;

        public ReassignController(KeyValuePair<IDeviceController, FullDeviceInfo> matchedController, IOnlineSelection onlineSelection)
            : base(Properties.Resources.ReassignControllerTitle, Properties.Resources.ReassignControllerDescription)
        {
            this.matchedController = matchedController;
            this.onlineSelection = onlineSelection;
        }

        public override void ResolveOverride()
        {
            try
            {
                // A null result means nothing was chosen, and the controller's stored device info
                // is then left as it was.
                var deviceInfo = this.onlineSelection.GetSelectedDeviceInfo(this.matchedController.Value, this.matchedController.Key.DisplayName, this.matchedController.Key.ControllerType, this.matchedController.Key.FirmwareVersion);

                if (deviceInfo != null)
                {
                    DeviceControllerTargetViewModel.SetSelectedDeviceInfo(this.matchedController.Key, deviceInfo);
                }
            }
            catch (Exception ex)
            {
                // Swallowed here, so Resolve still raises ConflictResolved after a failed
                // reassignment.
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }
    }
}
