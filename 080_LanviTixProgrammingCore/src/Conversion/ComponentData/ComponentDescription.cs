/*
 * Immutable description of a simulated component whose component type and KssMechType string are
 * supplied by the caller; it never has a controller or flange node and prints as the component's
 * name.
 */
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Conversion.ComponentData
{
	internal class ComponentDescription : IComponentDescription
	{
		public ComponentDescription(ISimComponent component, ComponentType componentType, string kssMechType)
		{
			Component = component;
			ComponentType = componentType;
			KssMechType = kssMechType;
		}

		public ISimComponent Component { get; }

		public IServoController Controller => null;

		public ISimNode FlangeNode => null;

		public ComponentType ComponentType { get; }

		public string KssMechType { get; }

		public override string ToString()
		{
			return Component.Name;
		}
	}
}
