using System.Collections.ObjectModel;
using System.ComponentModel;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.UserInterface.SimpleControls;
using BelneVel.Dtms.EL669x;
using Jigfdt.Fdt100;
using Moq;
using Syritia.Fdt.Container;
using Syritia.SignalConnection;
using Xunit;

namespace Dtms.Tests
{
    /// <summary>
    /// The EL669x bridge's settings page (207) checks a changed input/output data type against the signal links that
    /// lead into the device, through its <see cref="ComboBoxChangeValidator"/>.
    /// </summary>
    public class EL669xSettingsTests
    {
        /// <summary>
        /// The device's input signal (found by the direction's name in its own) is linked from another device's input of
        /// another data type: changing the input type is refused with the warning. The outputs have no signal named
        /// after their direction, so their change passes.
        /// </summary>
        [Fact]
        public void ATypeChangeIsRefusedWhenALinkedSignalOfTheSameDirectionHasAnotherType()
        {
            var input = new Mock<IDtmSignal>();
            input.Setup(s => s.Name).Returns("Input data");
            input.As<IIOSignal>().Setup(s => s.IOType).Returns(IOType.Input);
            input.As<IIOSignal>().Setup(s => s.DataType).Returns(IecType.DInt);
            var proxy = Mock.Of<IDtmProxy>(p => p.FieldbusSignals == new ReadOnlyCollection<IDtmSignal>(new[] { input.Object }));

            var to = new ConnectedSignal("EL6695-1/Input data", "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter", "EL6695-1/Input data");
            var connection = Mock.Of<IConnection>(c => c.From == new ConnectedSignal("EL1008/Input 1", "FdtSignalAdapter", "EL1008/Input 1") && c.To == to);
            var connections = new Mock<IConnectionList>();
            connections.Setup(l => l.AllConnections).Returns(new[] { connection });
            connections.Setup(l => l.GetSignal(to)).Returns(Mock.Of<IIOSignal>(s => s.IOType == IOType.Input && s.DataType == IecType.Int));
            var service = Mock.Of<ISignalConnectionService>(s => s.Connections == connections.Object);
            var container = new Mock<IFdtContainer>();
            container.As<ISyritiaFdtContainer>().Setup(c => c.Site).Returns(Mock.Of<ISite>(s => s.GetService(typeof(ISignalConnectionService)) == service));
            var dtm = Mock.Of<IDtmBase>(d => d.Container == container.Object && d.DtmProxy == proxy && d.SystemTag == "EL6695-1");
            var comboBox = Mock.Of<IDtmComboBox>(c => c.Modified);

            var inputs = new Validator(comboBox, dtm);
            Assert.False(inputs.ValidateConnections(IOType.Input));
            Assert.True(inputs.Warned);
            var outputs = new Validator(comboBox, dtm);
            Assert.True(outputs.ValidateConnections(IOType.Output));
            Assert.False(outputs.Warned);
        }

        /// <summary>The settings page's validator; its warning box is modal, so the test notes it instead.</summary>
        private sealed class Validator : ComboBoxChangeValidator
        {
            public Validator(IDtmComboBox sender, IDtmBase dtm)
                : base(sender, dtm)
            {
            }

            public bool Warned { get; private set; }

            protected override void ShowError()
            {
                Warned = true;
            }
        }
    }
}
