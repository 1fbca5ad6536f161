/*
 * Exercises the connection and split checks of GeneralSignalAdapter with minimal IIOSignal classes
 * declared here. Signal carries only a name, a type and a direction, and DtmSignal adds IDtmSignal
 * with no parent DTM. List wraps the signals as connectable signals in the order given.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using BelneVel.Adapter;
using Syritia.Fdt.Container;
using Syritia.SignalConnection;
using Xunit;

namespace SignalConnection.Tests
{
    public class GeneralSignalAdapterTests
    {
        /// <summary>
        /// FullName equals Name and the provider name is fixed, so messages can be matched by the
        /// short names.
        /// </summary>
        private class Signal : IIOSignal
        {
            public Signal(string name, IecType dataType, IOType ioType)
            {
                Name = name;
                DataType = dataType;
                IOType = ioType;
            }

            public string Name { get; }
            public string FullName => Name;
            public string SignalProviderSystemName => "Test";
            public IecType DataType { get; }
            public IOType IOType { get; }
            public bool IsSafeSignal => false;
            public int UsedBitWidth => 0;
            public string Description => string.Empty;
        }

        private class DtmSignal : Signal, IDtmSignal
        {
            /// <summary>
            /// A DtmSignal is always an input; only its type varies between the cases below.
            /// </summary>
            public DtmSignal(string name, IecType dataType) : base(name, dataType, IOType.Input) { }
            public IDtmProxy ParentDtm => null;
        }

        private static ReadOnlyCollection<ConnectableSignal> List(params IIOSignal[] signals)
        {
            var result = new ConnectableSignal[signals.Length];
            for (int i = 0; i < signals.Length; i++)
            {
                result[i] = new ConnectableSignal(signals[i]);
            }

            return new ReadOnlyCollection<ConnectableSignal>(result);
        }

        [Fact]
        public void CanConnectReportsEveryMismatchingPairAndAcceptsInputOutputOnEitherSide()
        {
            var adapter = new GeneralSignalAdapter();
            var messages = new StringCollection();

            // The lists pair by position: in1 with out1, io with out2 (Int against DInt), and in3
            // with in4.
            bool result = adapter.CanConnect(
                List(new Signal("in1", IecType.Int, IOType.Input), new Signal("io", IecType.Int, IOType.InputOutput), new Signal("in3", IecType.Int, IOType.Input)),
                List(new Signal("out1", IecType.Int, IOType.Output), new Signal("out2", IecType.DInt, IOType.Output), new Signal("in4", IecType.Int, IOType.Input)),
                messages);

            Assert.False(result);
            Assert.Equal(2, messages.Count);
            Assert.Contains("in1", messages[0]);
            Assert.Contains("out2", messages[1]);

            // The collection is cleared so the second call is judged only by what it adds: an
            // InputOutput Word paired with an Output Word passes with no message.
            messages.Clear();
            Assert.True(adapter.CanConnect(List(new Signal("a", IecType.Word, IOType.InputOutput)), List(new Signal("b", IecType.Word, IOType.Output)), messages));
            Assert.Empty(messages);
        }

        [Fact]
        public void CanSplitOnlyIntoSmallerTypesOfTheSameFamilyAndDtmSignalsOnlyAsBitStrings()
        {
            var adapter = new GeneralSignalAdapter();

            // DInt to Int is a smaller type of the same family. Word to Word is not smaller, and
            // Real to Int crosses families. A DTM signal splits only as a bit string, so DInt is
            // refused and DWord to Byte is allowed.
            Assert.True(adapter.CanSplit(new ConnectableSignal(new Signal("d", IecType.DInt, IOType.Input)), IecType.Int));
            Assert.False(adapter.CanSplit(new ConnectableSignal(new Signal("w", IecType.Word, IOType.Input)), IecType.Word));
            Assert.False(adapter.CanSplit(new ConnectableSignal(new Signal("r", IecType.Real, IOType.Input)), IecType.Int));
            Assert.False(adapter.CanSplit(new ConnectableSignal(new DtmSignal("dtmInt", IecType.DInt)), IecType.Int));
            Assert.True(adapter.CanSplit(new ConnectableSignal(new DtmSignal("dtmWord", IecType.DWord)), IecType.Byte));
        }
    }
}
