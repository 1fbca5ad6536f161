/*
 * Exposes a device signal as a Key and Value string pair built from the simulation component, the
 * device name and the first of the wrapped signals.
 */
namespace LanviTix.FieldBus.Wov.Implementation.SignalLogic
{
    using System.Collections.Generic;
    using System.Linq;
    using Syritia.SignalConnection;
    using LanviTix.FieldBus.Interfaces;
    using TelveVo.Create3D;

    public class ConnectableSignalWrapper : IConnectableSignalWrapper
    {
        private const string WoVDeviceControllerSystemPathPropertyName = "WoVDeviceControllerSystemPath";
        private readonly string deviceName;
        private readonly IEnumerable<ConnectableSignal> signals;
        private readonly ISimComponent simComponent;

        public ConnectableSignalWrapper(ISimComponent simComponent, string deviceName, IEnumerable<ConnectableSignal> signals)
        {
            this.simComponent = simComponent;
            this.deviceName = deviceName;
            this.signals = signals;
        }

        /// <summary>
        /// The controller system path comes from the component property with the constant name; if
        /// that property is missing, or there are no signals, that part of the key is empty.
        /// </summary>
        public string Key => $"{this.simComponent.PropertyNamesAndValues.FirstOrDefault(x => x.Item1 == WoVDeviceControllerSystemPathPropertyName)?.Item2}/{this.signals.FirstOrDefault()?.SystemName}";

        /// <summary>
        /// With no signals, the value ends in a trailing "/".
        /// </summary>
        public string Value => this.simComponent.Name + "/" + this.deviceName + "/" + this.signals.FirstOrDefault()?.DisplayName;
    }
}
