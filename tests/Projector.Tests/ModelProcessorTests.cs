/*
 * Tests that the model processor returns an adjusted copy of a cell and never changes the input.
 * CreateCell builds one controller with one robot that has a single general axis 7, using the
 * firmware version, nominal voltage and lower software bound it is given. With firmware 8.7.1,
 * 540V and a bound of -100000, the copy gets a controller generation, energy recovery supply and
 * an endless axis. With 8.6, 480V and -99999, the copy keeps the defaults.
 */
using Landalia.Projector.Logic;
using Landalia.Projector.Model;
using Xunit;

namespace Projector.Tests
{
    public class ModelProcessorTests
    {
        /// <summary>
        /// lowerBound is nullable, so a cell without a lower software bound can be built too.
        /// </summary>
        private static Cell CreateCell(string firmwareVersion, NominalVoltage nominalVoltage, double? lowerBound)
        {
            var machine = new Machine { Id = "R1", Name = "Robot" };
            machine.Axes.Add(new Axis { AxisNumber = 7, AxisType = AxisType.General, SoftwareBoundLower = lowerBound });
            var controller = new Controller { Id = "C1", FirmwareVersion = firmwareVersion, NominalVoltage = nominalVoltage };
            controller.Machines.Add(machine);
            var cell = new Cell();
            cell.Controllers.Add(controller);
            return cell;
        }

        [Fact]
        public void Process_AdjustsCopyAndLeavesInputUnchanged()
        {
            // -100000 makes the axis endless while -99999 in the next test does not, so the limit
            // the processor applies lies between these two values.
            Cell input = CreateCell("8.7.1", NominalVoltage._540V, -100000);

            Cell result = new ModelProcessor().Process(input);

            Controller controller = result.Controllers[0];
            Assert.Equal(ControllerGeneration.KR_AGILUS_Series_8, controller.ControllerGeneration);
            Assert.Equal(EnergySupplyType.EnergyRecovery, controller.EnergySupplyType);
            Assert.Equal(AxisType.Endless, controller.Machines[0].Axes[0].AxisType);
            // The input still has no generation and a general axis, which shows that Process
            // changed only its copy.
            Assert.Equal(ControllerGeneration.NotSpecified, input.Controllers[0].ControllerGeneration);
            Assert.Equal(AxisType.General, input.Controllers[0].Machines[0].Axes[0].AxisType);
        }

        [Fact]
        public void Process_KeepsOlderFirmwareSmallBoundsAndLowVoltage()
        {
            Cell result = new ModelProcessor().Process(CreateCell("8.6", NominalVoltage._480V, -99999));

            Controller controller = result.Controllers[0];
            Assert.Equal(ControllerGeneration.NotSpecified, controller.ControllerGeneration);
            Assert.Equal(EnergySupplyType.ModelDefault, controller.EnergySupplyType);
            Assert.Equal(AxisType.General, controller.Machines[0].Axes[0].AxisType);
        }
    }
}
