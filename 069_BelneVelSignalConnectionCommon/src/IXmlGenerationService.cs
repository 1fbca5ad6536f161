using System;
using System.Collections.Generic;

using Syritia.Fdt.Container;

using BelneVel.Atoms.Device;
using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.SignalConnection.Common.XmlGeneration;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Defines a service that can build input files required by a fieldbus driver on the application controller.
    /// </summary>
    [CLSCompliant(false)]
    public interface IXmlGenerationService
    {
        /// <summary>
        /// Gets the signal connection service.
        /// </summary>
        ISignalConnection SignalConnectionService { get; }

        /// <summary>
        /// Gets the MultiProg mediator service (use isinstance access).
        /// </summary>
        IMpMediator MpMediator { get; }

        /// <summary>
        /// Generates the configuration files.
        /// </summary>
        IList<IConfigurationBuildResult> Build();

        /// <summary>
        /// Gets the current xml generation context.
        /// </summary>
        /// <returns>Returns the context.</returns>
        IXmlGenerationContext GetGenerationContext();

        /// <summary>
        /// Writes the build result to its destination.
        /// </summary>
        void Save(IDeviceController deviceController);

        /// <summary>
        /// Retrieves the fieldbus of a device.
        /// </summary>
        /// <param name="fieldbus">The type of the fieldbus on which to check for devices</param>
        /// <param name="deviceDtm">The DTM of a device for which to return the fieldbus.</param>
        /// <param name="deviceDtmRole">The role of the device DTM (Slave like TB or Master like iPac/BC).</param>
        /// <returns>Returns the type of the fieldbus the device is connected to. Returns <c>Unknown</c> if the fieldbus could not be determined.</returns>
        Fieldbus GetDeviceFieldbus(Fieldbus fieldbus, IDtmProxy deviceDtm, DeviceDtmRole deviceDtmRole);

        /// <summary>
        /// Retrieves the fieldbus of a gateway.
        /// </summary>
        /// <param name="fieldbus">The type of the fieldbus on which to check for devices</param>
        /// <param name="gatewayDtm">The DTM of a gateway module for whose devices to return the fieldbus.</param>
        /// <returns>Returns the type of the fieldbus the gateway is connected to or <c>Unknown</c> if the fieldbus could not be determined.</returns>
        Fieldbus GetGatewayFieldbus(Fieldbus fieldbus, IDtmProxy gatewayDtm);

        /// <summary>
        /// Retrieves the signals of a DTM.
        /// </summary>
        /// <param name="dtm">DTM to retrieve the signals for</param>
        /// <returns>Returns a collection of IO signals connected to the dtm</returns>
        IEnumerable<IFdtSignal> GetSignals(IDtmProxy dtm);

        /// <summary>
        /// Gets an instance of a bus address provider that can be used to retrieve the bus address of a signal in general as well as an bus address for a signal using a specific bus instance.
        /// </summary>
        /// <param name="deviceController">The device controller for which the configuration will be build.</param>
        /// <param name="fieldbus">The type of the bus.</param>
        /// <returns>Returns the bus address provider.</returns>
        IBusAddressProvider GetBusAddressProvider(IDeviceController deviceController, Fieldbus fieldbus);

        /// <summary>
        /// Gets the name to use for a driver instance of a signal.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="communicationDtm">DTM to get the name for.</param>
        /// <param name="processImageType">Process image type for which the driver instance is calculated.</param>
        /// <returns>Returns the driver instance name to use.</returns>
        string GetDriverInstanceName(IXmlGenerationContext context, IDtmProxy communicationDtm, ProcessImageType processImageType);

        /// <summary>
        /// Gets the name of the driver that would be detected by the controller implied by the fieldbus type.
        /// </summary>
        /// <param name="deviceController">The device controller for which to obtain the driver name.</param>
        /// <param name="fieldbus">This fieldbus type of the driver to retrieve the name for.</param>
        /// <returns>the driver name</returns>
        string GetDriverName(IDeviceController deviceController, Fieldbus fieldbus);

        /// <summary>
        /// Gets the name of the FDT fieldbus.
        /// </summary>
        /// <param name="fieldbus">The type of the fieldbus for whom to get the name.</param>
        /// <returns>Returns the name of the fieldbus type to use for FDT calls.</returns>
        string GetFieldbusInstanceName(Fieldbus fieldbus);
    }
}
