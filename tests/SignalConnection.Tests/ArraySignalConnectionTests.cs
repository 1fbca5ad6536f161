using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using BelneVel.SignalConnection.Common;
using Moq;
using Syritia.SignalConnection;
using Syritia.SignalConnection.Controls;
using Xunit;

namespace SignalConnection.Tests
{
    /// <summary>
    /// The array handling of 069's signal connection service (its internal ArraySignalConnection, which the service
    /// builds at start-up; the start needs TheApplication, which Mono cannot load, so it is built here as the service
    /// builds it).
    /// </summary>
    public class ArraySignalConnectionTests
    {
        /// <summary>
        /// Three unconnected BOOL signals of the controller I/O selected on one side, none on the other, split to an
        /// array of unknown type give one part per signal, on either side.
        /// </summary>
        [Fact]
        public void SeveralSignalsOnOneSideAndNoneOnTheOtherGiveOnePartPerSignal()
        {
            var signals = Enumerable.Range(1, 3).Select(i => new ConnectableSignal(Mock.Of<IIOSignal>(s =>
                s.FullName == "$OUT[" + i + "]" && s.SignalProviderSystemName == "KrcIoAdapter" && s.DataType == IecType.Bool))).ToList();

            Assert.Equal(3, SplitCount(signals, new List<ConnectableSignal>()));
            Assert.Equal(3, SplitCount(new List<ConnectableSignal>(), signals));
        }

        private static int? SplitCount(IList<ConnectableSignal> left, IList<ConnectableSignal> right)
        {
            var view = Mock.Of<ISignalViewControlService>(v => v.SelectedSignalsLeft == left && v.SelectedSignalsRight == right
                && v.FocusedConnectionControl == ConnectionControlEnum.Source);
            var service = Mock.Of<ISignalConnectionService>(s => s.Connections == Mock.Of<IConnectionList>());
            Type type = typeof(SignalConnectionServiceComponent).Assembly.GetType("BelneVel.SignalConnection.Common.ArraySignalConnection", true);
            object arrays = Activator.CreateInstance(type, BindingFlags.NonPublic | BindingFlags.Instance, null,
                new object[] { view, service, new ReadOnlyCollection<IConnectionAssistant>(new IConnectionAssistant[0]) }, null);
            return (int?)type.GetMethod("GetSplitCount", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(arrays, new object[] { IecType.UNKNOWN, IecType.Bool });
        }
    }
}
