using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BelneVel.SafetyBusconfigService.Infrastructure.SafetyBusDescription;
using BelneVel.SafetyConfig.Common.SafeDevSaf;

namespace BelneVel.RuntimeTools.SafetyParameterViewer.SafeDev
{
    /// <summary>
    /// Defines basic view model for a safety configuration safdev file which represents an instance of <see cref="SafeDevice2"/>, <see cref="SafeDevice3"/> or <see cref="SafeDevice4"/>.
    /// </summary>
    /// <seealso cref="INotifyPropertyChanged" />
    public abstract class SafeDeviceViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the descriptions of the bus devices using this safe device.
        /// </summary>
        /// <value>
        /// The comma separated device descriptions.
        /// </value>
        public string Descriptions { get; set; }

        /// <summary>
        /// Called when a property changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Does nothing when there are no subscribers; the handler is read once, so an
            // unsubscribe between the check and the call cannot cause a null reference.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Gets a list of devices where the <paramref name="safeDeviceId"/> is used in the SafetyBus.
        /// Only own controllers and external devices are checked.
        /// </summary>
        /// <param name="safetyBusDescriptionProvider">The safety bus description provider.</param>
        /// <param name="safeDeviceId">The safe device ID.</param>
        /// <returns>List of devices.</returns>
        protected static IEnumerable<ISafetyBusDescriptionDevice> GetDevices(ISafetyBusDescriptionProvider safetyBusDescriptionProvider, Guid safeDeviceId)
        {
            // first add the own controllers, so that they are shown first
            var ownControllerDevices = new List<ISafetyBusDescriptionDevice> { safetyBusDescriptionProvider.OwnController }
                .Where(device => device.DeviceGuid == safeDeviceId);

            // now all external devices in the order of the busses
            var externalDevices = safetyBusDescriptionProvider.Buses.SelectMany(bus => bus.Devices)
                .Where(device => device.DeviceGuid == safeDeviceId);

            // Deferred: the provider is queried only when the caller enumerates, e.g. through
            // ToList. A device matching on several buses appears once per occurrence, with no
            // deduplication.
            return ownControllerDevices.Concat(externalDevices);
        }
    }
}
