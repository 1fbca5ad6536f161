using System.Collections.Generic;
using BelneVel.KrlController.Core.Signals;
using LanviTix.Programming.Online.IO;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// 198's online I/O: a change of the controller's outputs is reported per signal number.
    /// </summary>
    public class ProgrammingOnlineTests
    {
        [Fact]
        public void AChangedOutputIsFoundByItsSignalNumber()
        {
            // Signal numbers start at 1, as the service host connector builds the output list.
            var old = new List<Signal>
            {
                new Signal(1, SignalType.DigitalOutput, false),
                new Signal(2, SignalType.DigitalOutput, false),
                new Signal(3, SignalType.DigitalOutput, true),
            };
            var changed = new List<Signal>
            {
                new Signal(2, SignalType.DigitalOutput, true),
                new Signal(3, SignalType.DigitalOutput, false),
            };

            var result = SignalHelper.CompareSignals(old, changed);

            Assert.Equal(new[] { 2, 3 }, result.ConvertAll(s => s.Index));
        }
    }
}
