using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Text.RegularExpressions;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;
using Moq;
using Syritia.SignalConnection;
using Xunit;

namespace SignalConnection.Tests
{
    /// <summary>
    /// Mapping controller I/Os onto device signals: the rules the KRC I/O adapter (030, in 095's configuration)
    /// applies when the mapping window connects signals.
    /// </summary>
    public class KrcIoMappingTests
    {
        private const string FdtAdapter = "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter";

        /// <summary>
        /// Two digital controller inputs go onto two inputs of a fieldbus device in one step (paired by position, so
        /// two inputs onto one device signal are refused). A controller input may also feed a device output, but only
        /// while it has no connection outside the controller: once $IN[1] is mapped onto a device input it no longer
        /// may.
        /// </summary>
        [Fact]
        public void TwoControllerInputsMapOntoDeviceInputsAndAMappedInputFeedsNoDeviceOutput()
        {
            var service = new Mock<ISignalConnection>();
            var adapter = CreateAdapterFromConfiguration(service);

            var controllerInputs = Signals(KrcInput("$IN[1]"), KrcInput("$IN[2]"));
            var deviceInputs = Signals(DeviceSignal("EK1100/Term 2 (EL1008)/Input 1", IOType.In), DeviceSignal("EK1100/Term 2 (EL1008)/Input 2", IOType.In));
            var deviceOutput = Signals(DeviceSignal("EK1100/Term 3 (EL2008)/Output 1", IOType.Out));
            var errors = new StringCollection();

            Assert.True(adapter.CanConnect(controllerInputs, deviceInputs, errors));
            Assert.False(adapter.CanConnect(controllerInputs, Signals(DeviceSignal("EK1100/Term 2 (EL1008)/Input 3", IOType.In)), errors));
            Assert.True(adapter.CanConnect(Signals(KrcInput("$IN[1]")), deviceOutput, errors));

            service.Setup(s => s.GetConnectedSignals(It.Is<ConnectableSignal>(c => c.SystemName == "KrcIoAdapter/Digital/$IN[1]")))
                .Returns(new List<ConnectableSignal> { deviceInputs[0] });
            Assert.False(adapter.CanConnect(Signals(KrcInput("$IN[1]")), deviceOutput, errors));
        }

        private static IConnectionAssistant CreateAdapterFromConfiguration(Mock<ISignalConnection> service)
        {
            string shipped = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../095_WorkVisual/WorkVisual.exe.config"));
            string typeName = Regex.Match(shipped, "<Component Name=\"KrcIoAdapter\" Type=\"([^\"]*)\"").Groups[1].Value;
            var adapter = (IComponent)Activator.CreateInstance(Type.GetType(typeName, true));
            service.Setup(s => s.GetConnectedSignals(It.IsAny<ConnectableSignal>())).Returns(new List<ConnectableSignal>());
            var site = new Mock<ISite>();
            site.Setup(s => s.GetService(typeof(ISignalConnection))).Returns(service.Object);
            adapter.Site = site.Object;
            return (IConnectionAssistant)adapter;
        }

        private static ReadOnlyCollection<ConnectableSignal> Signals(params IIOSignal[] signals)
        {
            return new ReadOnlyCollection<ConnectableSignal>(Array.ConvertAll(signals, s => new ConnectableSignal(s)));
        }

        private static IIOSignal KrcInput(string name)
        {
            return Mock.Of<IDigitalKrcSignal>(s => s.Name == name && s.FullName == "KrcIoAdapter/Digital/" + name && s.SignalProviderSystemName == "KrcIoAdapter"
                && s.IOType == IOType.In && s.DataType == IecType.Bool);
        }

        private static IIOSignal DeviceSignal(string name, IOType direction)
        {
            return Mock.Of<IFdtSignal>(s => s.Name == name && s.FullName == name && s.SignalProviderSystemName == FdtAdapter
                && s.IOType == direction && s.DataType == IecType.Bool);
        }
    }
}
