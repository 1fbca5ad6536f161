using System;

using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AtomsServices.OptionHandling.ControllerOptionPackageEventsImplementation
{
    /// <summary>
    /// Event argument of <see cref="ControllerOptionPackageEventsHandler"/>.
    /// Indicator of what operation (e.g. adding, removing) is executed on a controller.
    /// </summary>
    public class ControllerOptionPackageEventsArgs : EventArgs
    {
        /// <summary>
        /// Fills the resource text's placeholders in this order: {0} option display name, {1}
        /// option version, {2} controller display name. A resource that uses the placeholders
        /// differently shows the values in the wrong places.
        /// </summary>
        private string EventMessageFormattedWithNameWithVersion(string baseText)
        {
            // Throws a NullReferenceException if LandaliaOptionPackage, its Option or
            // DeviceController is null, because all three are read here without a check.
            return string.Format(
                baseText,
                LandaliaOptionPackage.Option.DisplayName,
                LandaliaOptionPackage.OptionVersion,
                DeviceController.DisplayName);
        }

        /// <summary>
        /// Constructor for <see cref="ControllerOptionPackageEventsArgs"/>.
        /// </summary>
        /// <param name="controllerOptionPackageEventType">
        /// An enum which indicates the type of event (adding, removing etc.) of a controller option package.
        /// </param>
        /// <param name="optionPackage">
        /// The option package object that has been added or removed.
        /// </param>
        /// <param name="deviceController">
        /// The device controller object where option package has been added or removed.
        /// </param>
        /// <param name="updating">
        /// A value indicating whether adding or removing of option package occurs for the purpose of update or not.
        /// If not for update, then it occurs for the purpose of developing.
        /// </param>
        public ControllerOptionPackageEventsArgs(ControllerOptionPackageEventTypes controllerOptionPackageEventType,
        OptionInstallationData optionPackage,
        IDeviceController deviceController,
        bool updating)
            : base()
        {
            // The package and the event type keep public setters, so a handler can change them
            // after the event is raised. The controller and the update flag are fixed at
            // construction.
            this.LandaliaOptionPackage = optionPackage;
            this.ControllerOptionPackageEventType = controllerOptionPackageEventType;
            this.DeviceController = deviceController;
            this.OptionPackageUpdate = updating;
        }

        /// <summary>
        /// Gets or sets the object of the option package which has been added or removed.
        /// </summary>
        public OptionInstallationData LandaliaOptionPackage { get; set; }

        /// <summary>
        /// Gets or sets an enum which indicates the type of event (adding, removing etc.) of a controller option package.
        /// </summary>
        public ControllerOptionPackageEventTypes ControllerOptionPackageEventType { get; set; }

        /// <summary>
        /// Gets the device controller where the option package has been added or removed.
        /// </summary>
        public IDeviceController DeviceController { get; }

        /// <summary>
        /// Gets a value indicating whether adding or removing of option package occurs for the purpose of update or not.
        /// If it is false, then it occurs for the purpose of developing.
        /// </summary>
        public bool OptionPackageUpdate { get; }

        /// <summary>
        /// This method displays the message in the GUI and log it in the log file using standard logging system.
        /// </summary>
        /// <param name="type">Event type</param>
        public void GetTextAndLog(ControllerOptionPackageEventTypes type)
        {
            // The event type is passed in and may differ from ControllerOptionPackageEventType.
            // Only the passed value picks the message.
            switch (type)
            {
                case ControllerOptionPackageEventTypes.AddingOption:
                    LogMessages(EventMessageFormattedWithNameWithVersion(Resources.ControllerOptionPackageEventAdding));

                    break;

                case ControllerOptionPackageEventTypes.OptionAdded:
                    LogMessages(EventMessageFormattedWithNameWithVersion(Resources.ControllerOptionPackageEventAdded));

                    break;

                case ControllerOptionPackageEventTypes.RemovingOption:
                    LogMessages(EventMessageFormattedWithNameWithVersion(Resources.ControllerOptionPackageEventRemoving));

                    break;

                case ControllerOptionPackageEventTypes.OptionRemoved:
                    LogMessages(EventMessageFormattedWithNameWithVersion(Resources.ControllerOptionPackageEventRemoved));

                    break;

                default:
                    // Any value outside the four add and remove states is rejected, so a new event
                    // type needs its own case here.
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// Each message is written twice, to the message log and to the debug log, both under the
        /// "General" category.
        /// </summary>
        private void LogMessages(string message)
        {
            MessageLogger.WriteInfo("General", message);
            DebugLogger.WriteInfo("General", message);
        }
    }
}
