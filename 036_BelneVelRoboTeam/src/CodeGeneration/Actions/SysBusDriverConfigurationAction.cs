/*
 * Builds the bus instances of SysBusDriver.xml. A controller with a master gets a "SysBusMaster"
 * instance listing that master and its slaves; a controller with slaves gets a "SysBusSlave"
 * instance listing itself and its slaves. Each instance has input and output hosts of 19 bytes in
 * 16 slots. Inputs start at offset 0 and outputs at 16 × 19 = 304, and unused slots are padded
 * with SKCPSlave entries.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;
using BelneVel.RoboTeam.FileModel;

namespace BelneVel.RoboTeam.CodeGeneration.Actions
{
	public class SysBusDriverConfigurationAction : CompleteFileGenerator, ICodeGenerationAction
	{
		private const string sysBusDriverExtPath = "Config:\\User\\Common\\SysBusDriver.xml";
		private const string sysBusDriverSlaveName = "SKCPSlave";
		private const int hostSize = 19;
		private const int hostCount = 16;
		private readonly SysBusDriver sysBusDriver;

		public SysBusDriverConfigurationAction(SysBusDriver sysBusDriver, Queue buildResults)
			: base(buildResults, sysBusDriverExtPath)
		{
			this.sysBusDriver = sysBusDriver;
		}

		public void Execute(Controller controller)
		{
			var instances = new List<BusInstance>();
			if (controller.SafetyConfiguration.Master != null)
			{
				var busInstance = new BusInstance { Name = "SysBusMaster", isServer = true };
				AddControllersToBusInstance(busInstance, controller.SafetyConfiguration.Master);
				instances.Add(busInstance);
			}
			// Slaves must not be null; with no master and no slaves the instance array is empty.
			if (controller.SafetyConfiguration.Slaves.Any())
			{
				var busInstance = new BusInstance { Name = "SysBusSlave", isServer = false };
				AddControllersToBusInstance(busInstance, controller);
				instances.Add(busInstance);
			}
			sysBusDriver.BusInstance = instances.ToArray();
			AddToBuildResults(sysBusDriver);
		}

		private void AddControllersToBusInstance(BusInstance busInstance, Controller controller)
		{
			var input = new List<Host>(hostCount);
			var output = new List<Host>(hostCount);
			var masterInput = new Host { Name = controller.DeviceDescription.Name, Offset = 0, Size = hostSize };
			// The master's output sits at 304, the first byte after the 16 input slots.
			var masterOutput = new Host { Name = controller.DeviceDescription.Name, Offset = 16 * 19, Size = hostSize };
			input.Add(masterInput);
			output.Add(masterOutput);
			var index = 1;
			foreach (var slave in controller.SafetyConfiguration.Slaves)
			{
				// Slave k takes input offset k × 19 and output (16 + k) × 19; the first slave gets
				// 19 and 323.
				var newInput = new Host { Offset = index * hostSize, Size = hostSize, Name = slave.DeviceDescription.Name };
				var newOutput = new Host { Offset = (hostCount + index) * hostSize, Size = hostSize, Name = slave.DeviceDescription.Name };
				input.Add(newInput);
				output.Add(newOutput);
				index++;
			}
			FillBusInstance(input, output);
			busInstance.Inputs = input.ToArray();
			busInstance.Outputs = output.ToArray();
		}

		private void FillBusInstance(ICollection<Host> input, ICollection<Host> output)
		{
			// Pads from the current count up to 16; a master with two slaves gets SKCPSlave3 to
			// SKCPSlave15 at input offsets 57 to 285. With 16 or more hosts no padding is added
			// and the lists keep their length.
			for (var index = input.Count; index < hostCount; index++)
			{
				var busName = sysBusDriverSlaveName + index;
				var newInput = new Host { Size = hostSize, Offset = index * hostSize, Name = busName };
				var newOutput = new Host { Size = hostSize, Offset = (hostCount + index) * hostSize, Name = busName };
				input.Add(newInput);
				output.Add(newOutput);
			}
		}
	}
}
