using System.Collections.Generic;
using System.Collections.ObjectModel;

using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.SignalConnection;

using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration;
using BelneVel.SignalConnection.Common.KrcSpecific;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Defines a context required by the IXmlGenerationService to generate a configuration document.
    /// </summary>
    public interface IXmlGenerationContext
    {
        /// <summary>
        /// Bulk initialization method for the xml generation
        /// </summary>
        /// <param name="deviceController"> the current controller</param>
        /// <param name="signalConnection">the signalconnection service</param>
        /// <param name="fdtContainer"> fdt container</param>
        /// <param name="multiProgMediator">multiprog mediator</param>
        /// <param name="xmlGeneration">xml generation service</param>
        /// <param name="messageLog2">message log2.</param>
        void Init(
            IDeviceController deviceController,
            ISignalConnection signalConnection,
            ISyritiaFdtContainer fdtContainer,
            IMpMediator multiProgMediator,
            IXmlGenerationService xmlGeneration,
            IMessageLog2 messageLog2);

        /// <summary>
        /// Bulk initialization method for the xml generation
        /// </summary>
        /// <param name="deviceController"> the current controller</param>
        /// <param name="signalConnection">the signalconnection service</param>
        /// <param name="fdtContainer"> fdt container</param>
        /// <param name="multiProgMediator">multiprog mediator</param>
        /// <param name="xmlGeneration">xml generation service</param>
        void Init(
            IDeviceController deviceController,
            ISignalConnection signalConnection,
            ISyritiaFdtContainer fdtContainer,
            IMpMediator multiProgMediator,
            IXmlGenerationService xmlGeneration);

        /// <summary>
        /// Gets the signal connection service.
        /// </summary>
        ISignalConnection SignalConnectionService { get; }

        /// <summary>
        /// Gets the MultiProg mediator.
        /// </summary>
        IMpMediator MpMediator { get; }

        /// <summary>
        /// Gets the xml generation service.
        /// </summary>
        IXmlGenerationService XmlGenerationService { get; }

        /// <summary>
        /// Gets all used signals by provider.
        /// </summary>
        IDictionary<string, ReadOnlyCollection<IIOSignal>> SignalsByProvider { get; }

        /// <summary>
        /// Gets all found connections.
        /// </summary>
        ReadOnlyCollection<IConnection> Connections { get; }

        /// <summary>
        /// Gets all virtual MP connections.
        /// </summary>
        IEnumerable<IConnection> VirtualMpConnections { get; }

        /// <summary>
        /// Gets the byte usage of the virtual driver. This value is the maximum of start + length. If nothing is connected, it's 0.
        /// </summary>
        uint VirtualIoDriverLength { get; }

        /// <summary>
        /// Gets or sets the additional offset of the virtual driver.
        /// This value is to mitigate different address ranges of signals except those connected to the virtual driver.
        /// </summary>
        uint VirtualIoDriverAdditionalOffset { get; set; }

        /// <summary>
        /// Gets the device controller for which the configuration will be generated.
        /// </summary>
        IDeviceController DeviceController { get; }

        /// <summary>
        /// Gets all error messages
        /// </summary>
        List<IErrorMessage> ErrorMessages { get; }

        /// <summary>
        /// Gets all used fieldbusses by type.
        /// </summary>
        IDictionary<Fieldbus, IBusType> Fieldbusses { get; }

        /// <summary>
        /// Gets the bus instances by signal
        /// </summary>
        IDictionary<IFdtSignal, IBusAddress> BusAddresses { get; }

        /// <summary>
        /// Gets the available communication devices by type
        /// </summary>
        IDictionary<Fieldbus, ReadOnlyCollection<IDtmProxy>> CommunicationDtms { get; }

        /// <summary>
        /// Gets all signals known to the application.
        /// </summary>
        ReadOnlyCollection<IIOSignal> AllSignals { get; }

        /// <summary>
        /// Gets the virtual signals.
        /// </summary>
        ReadOnlyCollection<IIOSignal> VirtualSignals { get; }

        /// <summary>
        /// Gets the offset of a KRC signal in the memory bank of its application signal.
        /// Should be called from the signal providers.
        /// </summary>
        /// <param name="signal">Signal for which to return the offset.</param>
        /// <returns>Offset in bytes. Is 0 if the signal is not connected to something and some memory bank does not exist.</returns>
        int GetOffset(IIOSignal signal);

        /// <summary>
        /// Gets the corresponding memory bank of a signal
        /// </summary>
        /// <param name="signal">signal for which to return the memory bank</param>
        /// <returns>Returns the memory bank or null if the signal is not connected to anything</returns>
        IMemoryBank GetMemoryBank(ConnectableSignal signal);

        /// <summary>
        /// Gets the address of a FDT signal.
        /// </summary>
        /// <param name="signal">signal for which to return the address</param>
        /// <returns>Returns the address or null if the address could not be determined</returns>
        IBusAddress GetAddress(IFdtSignal signal);

        /// <summary>
        /// Gets the signals for a DTM.
        /// </summary>
        /// <param name="dtm">DTM to retrieve the signals for</param>
        /// <returns>Returns a collection of IO signals connected to the dtm</returns>
        ICollection<IFdtSignal> GetSignalsForDtm(IDtmProxy dtm);

        /// <summary>
        /// Logs a message to the XML generation context log that will be output only once for the build.
        /// </summary>
        /// <param name="messageResource">The message value or its resource key.</param>
        /// <param name="severity">The severity level.</param>
        /// <param name="parameters">Additional parameter.</param>
        void Log(string messageResource, MessageSeverity severity, params object[] parameters);
    }
}
