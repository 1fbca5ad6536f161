/*
 * Describes a simulated component as a conveyor, with the type fixed to Conveyor and the mechanism
 * string to "CONVEYOR". A null component is rejected at construction, and there is never a
 * controller or flange node.
 */
using System;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Conversion.ComponentData
{
	internal class ConveyorComponentDescription : IConveyorComponentDescription, IComponentDescription
	{
		public ConveyorComponentDescription(ISimComponent component)
		{
			Component = component ?? throw new ArgumentNullException(nameof(component));
		}

		public ISimComponent Component { get; }

		public IServoController Controller => null;

		public ISimNode FlangeNode => null;

		public ComponentType ComponentType => ComponentType.Conveyor;

		public string KssMechType => "CONVEYOR";

		public override string ToString()
		{
			return Component.Name + " (" + KssMechType + ")";
		}
	}
}
