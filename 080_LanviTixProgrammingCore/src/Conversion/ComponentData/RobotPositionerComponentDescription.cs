using System;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Conversion.ComponentData
{
    /// <summary>
    /// Describes a LANDALIA robot positioner that is part of a <see cref="LanviTix.ProgrammingCore.RoboTeam.IRoboTeam" /> or as standalone robot positioner so
    /// that it can be de-/ or serialized.
    /// </summary>
    internal class RobotPositionerComponentDescription : IRobotPositionerComponentDescription
	{
		/// <inheritdoc />
		public RobotPositionerComponentDescription( IServoController controller )
		{
			// Rejects a controller whose root node has no component, so Component is never null
			// after construction.
			Controller = controller ?? throw new ArgumentNullException( nameof( controller ) );
			var component = controller.RootNode?.Component;
			if ( component == null )
			{
				throw new InvalidOperationException( "Controller behavior is not attached to a component." );
			}
			Component = component;
		}

		/// <inheritdoc />
		public ISimComponent Component { get; }

		/// <inheritdoc />
		public IServoController Controller { get; }

		/// <inheritdoc />
		public ISimNode FlangeNode => Controller?.FlangeNode;

		/// <inheritdoc />
		public ComponentType ComponentType => ComponentType.RoboterPositioner;

		/// <inheritdoc />
		public string KssMechType => "ERSYS";

		/// <summary>
		/// Output is the component name followed by the fixed mech type, for example "Base
		/// (ERSYS)".
		/// </summary>
		public override string ToString()
		{ 
			return Component.Name + " (" + KssMechType + ")";
		}
	}
}
