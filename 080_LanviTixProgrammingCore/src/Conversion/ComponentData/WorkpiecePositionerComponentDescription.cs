using System;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Conversion.ComponentData
{
	/// <summary>
	/// Describes a workpiece positioner component which can be used to rebuild such a kinematic or to
	/// serialize the workpiece positioner independent of the concrete RMG components.
	/// </summary>
	internal class WorkpiecePositionerComponentDescription : IWorkpiecePositionerComponentDescription
	{
		/// <inheritdoc />
		public WorkpiecePositionerComponentDescription( IServoController controller, ISimNode flangeNode,
			bool hasMultipleFlangeNodes, int workpieceIndex )
		{
			// Negative indexes are rejected; indexes above 5 are accepted but get an empty mech
			// type.
			if ( workpieceIndex < 0 )
			{
				throw new ArgumentOutOfRangeException( nameof( workpieceIndex ) );
			}
			Controller = controller ?? throw new ArgumentNullException( nameof( controller ) );
			FlangeNode = flangeNode ?? throw new ArgumentNullException( nameof( flangeNode ) );
			HasMultipleFlangeNodes = hasMultipleFlangeNodes;
			WorkpieceIndex = workpieceIndex;
			var component = controller.RootNode?.Component;
			if ( component == null )
			{
				throw new InvalidOperationException( "Controller behavior is not attached to a component." );
			}
			Component = component;
			// Computed once at construction, so the mech type follows the index the description
			// was created with.
			KssMechType = GetMechType( WorkpieceIndex );
		}

		/// <inheritdoc />
		public ComponentType ComponentType => ComponentType.WorkpiecePositioner;

		/// <inheritdoc />
		public IServoController Controller { get; }

		/// <inheritdoc />
		public ISimNode FlangeNode { get; }

		/// <inheritdoc />
		public bool HasMultipleFlangeNodes { get; }

		/// <inheritdoc />
		public ISimComponent Component { get; }

		/// <inheritdoc />
		public string KssMechType { get; }

		/// <summary>
		/// Zero based workpiece positioner index.
		/// </summary>
		public int WorkpieceIndex { get; }

		/// <inheritdoc />
		public override string ToString()
		{
			if ( !HasMultipleFlangeNodes )
			{
				return Component.Name + " (" + KssMechType + ")";
			}
			return Component.Name + "->" + FlangeNode.Name  + " (" + KssMechType + ")";
		}

		/// <summary>
		/// Maps index 0 to 5 to the six workpiece mech types in order; any other index yields
		/// string.Empty.
		/// </summary>
		private static string GetMechType( int kssIndex )
		{
			switch ( kssIndex )
			{
				case 0:
					return "EASYS";
				case 1:
					return "EBSYS";
				case 2:
					return "ECSYS";
				case 3:
					return "EDSYS";
				case 4:
					return "EESYS";
				case 5:
					return "EFSYS";
			}

			return string.Empty;
		}

	}
}
