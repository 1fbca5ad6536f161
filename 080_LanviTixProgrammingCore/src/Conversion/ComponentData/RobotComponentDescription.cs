using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LanviTix.ProgrammingCore.RoboTeam;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Conversion.ComponentData
{
    /// <summary>
    /// Describes a LANDALIA robot that is part of a <see cref="IRoboTeam"/> or as standalone robot so
    /// that it can be de-/ or serialized.
    /// </summary>
    internal class RobotComponentDescription : IRobotComponentDescription
	{
		/// <summary>
		/// Filled once in the constructor and only exposed read-only afterwards.
		/// </summary>
		private readonly List<IWorkpiecePositionerComponentDescription> workpiecePositioners;
		/// <summary>
		/// Holds the robot positioner, if any, followed by every workpiece positioner entry, in the
		/// order of the external joints.
		/// </summary>
		private readonly List<IComponentDescription> allExternalKinematics;
		private readonly List<IConveyorComponentDescription> conveyors;
		private readonly List<IComponentDescription> otherConnectedComponents;

		/// <inheritdoc />
		public RobotComponentDescription( IRobotController robotController )
		{
			// The cast below assumes the robot controller is also an IServoController; any other
			// implementation throws an InvalidCastException here.
			RobotController = robotController ?? throw new ArgumentNullException( nameof( robotController ) );
			var component = ((IServoController)robotController).RootNode?.Component;
			if ( component == null )
			{
				throw new InvalidOperationException( "Robot controller behavior is not attached to a component." );
			}
			Component = component;
			// Shared between both fill steps so a component reached through an external joint is
			// never listed again as a conveyor or other connected component.
			var handled = new HashSet<ISimComponent>();

			workpiecePositioners = new List<IWorkpiecePositionerComponentDescription>( 6 );
			allExternalKinematics = new List<IComponentDescription>( 6 );
			conveyors = new List<IConveyorComponentDescription>( 3 );
			otherConnectedComponents = new List<IComponentDescription>( 5 );

			// Must run before FillRemainingComponents so that positioners claim their components
			// in the handled set first.
			FillExternalKinematics( handled, out IRobotPositionerComponentDescription robotPositioner );
			RobotPositioner = robotPositioner;

			FillRemainingComponents( handled );

			// Read last; the descriptions above do not depend on the robot team.
			RoboTeam =  Component.GetRoboTeam();
		}

		/// <inheritdoc />
		public IEnumerable<IComponentDescription> GetComponentDescriptions(ISimComponent component)
		{
			return All().Where(a => a.Component == component);
		}

		/// <inheritdoc />
		public IComponentDescription GetComponentByFlangeNode( ISimNode flangeNode )
		{
			return SearchComponentByFlangeNode(flangeNode) ??
			       SearchComponentByFlangeNodeInRoboTeamMembers(flangeNode);
		}

		/// <summary>
		/// Searches a component with the passed <paramref name="kssMechType"/> value and <paramref name="name"/>.
		/// </summary>
		/// <param name="kssMechType">KSS value of the searched component.</param>
		/// <param name="name">Name of the searched component.</param>
		/// <returns>Component with the passed <paramref name="kssMechType"/> value or <c>null</c> on no hit.</returns>
		public IComponentDescription GetComponentByKssMechType(string kssMechType, string name)
		{
			var compareValue = kssMechType ?? string.Empty;
			// A null mech type is compared as an empty string, so it can only match descriptions
			// whose mech type is empty, such as the other connected components or a workpiece
			// positioner beyond index 5.
			var hits = All().Where(d => compareValue.Equals(d.KssMechType, StringComparison.InvariantCultureIgnoreCase)).ToList();
			if (hits.Count == 0)
			{
				return null;
			}

			// A single hit is returned even when its component name differs from the passed name.
			if (hits.Count == 1)
			{
				return hits[0];
			}

			// The name is only used to choose among several hits; if none has that name the result
			// is null.
			return hits.FirstOrDefault( f => f.Component.Name.Equals( name, StringComparison.InvariantCultureIgnoreCase ) );
		}

		/// <inheritdoc />
		public ISimComponent Component { get; }

		/// <inheritdoc />
		public ComponentType ComponentType => ComponentType.Robot;

		/// <inheritdoc />
		public string KssMechType => "ROBOT";

		/// <inheritdoc />
		public IRobotController RobotController { get; }

		/// <inheritdoc />
		public IServoController Controller => RobotController;

		/// <inheritdoc />
		public ISimNode FlangeNode => ((IServoController)RobotController).FlangeNode;

		/// <inheritdoc />
		public IRobotPositionerComponentDescription RobotPositioner { get; }

		/// <inheritdoc />
		public IReadOnlyList<IWorkpiecePositionerComponentDescription> WorkpiecePositioners => workpiecePositioners;

		/// <inheritdoc />
		public IReadOnlyList<IComponentDescription> AllExternalKinematics => allExternalKinematics;

		/// <inheritdoc />
		public IReadOnlyList<IComponentDescription> Conveyors => conveyors;

		/// <inheritdoc />
		public IReadOnlyList<IComponentDescription> OtherConnectedComponents => otherConnectedComponents;

		/// <inheritdoc />
		public IRoboTeam RoboTeam { get; }

		/// <inheritdoc />
		public override string ToString()
		{
			var sb = new StringBuilder(200);
			sb.Append( Component.Name ?? "" );

			if ( RobotPositioner != null )
			{
				sb.Append( ", RobotPositioner: " + RobotPositioner.Component.Name );
			}

			if ( WorkpiecePositioners.Count > 0 )
			{
				sb.Append( $", WorkpiecePositioners: {WorkpiecePositioners.Count}" );
			}

			if ( Conveyors.Count > 0 )
			{
				sb.Append( $", Conveyors: {Conveyors.Count}" );
			}

			if ( OtherConnectedComponents.Count > 0 )
			{
				sb.Append( $", OtherConnectedComponents: {OtherConnectedComponents.Count}" );
			}

			if ( RoboTeam != null )
			{
				sb.Append( ", RoboTeam: " + RoboTeam.Name );
			}
			return sb.ToString();
		}

		/// <summary>
		/// Assigns consecutive indexes starting at the passed workpieceIndex and advances it by one
		/// per returned description. For example, a start index of 2 with three flange nodes gives
		/// indexes 2, 3 and 4 and leaves workpieceIndex at 5.
		/// </summary>
		private static IEnumerable<IWorkpiecePositionerComponentDescription> CreateWorkpiecePositioners(
			IServoController controller, ref int workpieceIndex)
		{
			// A workpiece positioner can be a multi-flange positioner with flange nodes.
			// We check if the determined servo controller has multiple flange nodes, in
			// that case we have a multi flange positioner
			var result = new List<IWorkpiecePositionerComponentDescription>( 2 );
			var flangeNodes = controller.GetFlangeNodes().ToArray();
			// A controller with zero flange nodes also takes the single-flange branch and uses
			// controller.FlangeNode.
			if ( flangeNodes.Length > 1 )
			{
				foreach ( var flangeNode in flangeNodes )
				{
					var desc = new WorkpiecePositionerComponentDescription( controller, flangeNode,
						true, workpieceIndex );
					workpieceIndex += 1;
					result.Add( desc );
				}
			}
			else
			{
				// Single flange workpiece positioner
				var desc = new WorkpiecePositionerComponentDescription( controller, controller.FlangeNode,
					false, workpieceIndex );
				workpieceIndex += 1;
				result.Add( desc );
			}

			return result;
		}

		private void FillExternalKinematics(HashSet<ISimComponent> handled, out IRobotPositionerComponentDescription robotPositioner)
		{
			// Kss variable name index are different for identifying robot positioners and workpiece
			// positioners. So we count workpiece positioners first.
			var workpieceIndex = 0;
			robotPositioner = null;
			foreach ( var joint in ((IServoController)RobotController).ExternalJoints )
			{
				var component = joint.Dof.Component;
				if ( handled.Contains( component ) )
				{
					continue;
				}
				handled.Add( component );

				// Only the first external joint component whose positioner robot is this robot
				// becomes the robot positioner; any later match is treated as a workpiece
				// positioner.
				if ( robotPositioner == null )
				{
					var robotComponent = component.GetRobotPositionerRobot();
					if ( robotComponent == Component )
					{
						robotPositioner = new RobotPositionerComponentDescription( joint.Controller );
						allExternalKinematics.Add( robotPositioner );
						continue;
					}
				}

				// Only workpiece positioners advance the index, so a robot positioner among the
				// joints does not shift the workpiece mech types.
				var workpiecePos = CreateWorkpiecePositioners( joint.Controller, ref workpieceIndex );
				foreach ( var wpDesc in workpiecePos )
				{
					workpiecePositioners.Add( wpDesc );
					allExternalKinematics.Add( wpDesc );
				}
			}
		}

		private void FillRemainingComponents(HashSet<ISimComponent> handled)
		{
			// Components already handled as external kinematics are skipped, so each component
			// appears in at most one list.
			foreach ( var connectedComponent in Component.GetConnectedComponents() )
			{
				if ( handled.Contains( connectedComponent ) )
				{
					continue;
				}
				handled.Add( connectedComponent );

				if ( connectedComponent.IsConveyor() )
				{
					conveyors.Add( new ConveyorComponentDescription( connectedComponent ) );
					continue;
				}

				// All unknown components are marked with the mech type UNKNOWN. The mechanism
				// itself is a blackbox in Kss.
				otherConnectedComponents.Add( new ComponentDescription( connectedComponent, ComponentType.Unknown, string.Empty ) );
			}
		}

		/// <summary>
		/// Lazily yields this description first, then the external kinematics, conveyors and
		/// others; callers that take the first match therefore prefer the robot itself.
		/// </summary>
		private IEnumerable<IComponentDescription> All()
		{
			yield return this;

			foreach (var component in AllExternalKinematics)
			{
				yield return component;
			}

			foreach (var component in Conveyors)
			{
				yield return component;
			}

			foreach (var component in OtherConnectedComponents)
			{
				yield return component;
			}
		}

		/// <summary>
		/// Searches the component description which defines the passed flange node in the component
		/// description tree (this parent and all child components).
		/// </summary>
		/// <param name="flangeNode">Searched flange node.</param>
		/// <returns>Component description that comprise the passed <paramref name="flangeNode"/> or <c>null</c> if not found.</returns>
		public IComponentDescription SearchComponentByFlangeNode( ISimNode flangeNode )
		{
			var compDescs = GetComponentDescriptions( flangeNode.Component ).ToArray();
			if ( compDescs.Length == 0 )
			{
				return null;
			}
			// When one component has several descriptions, as with a multi-flange positioner, the
			// flange node decides which one is returned.
			if ( compDescs.Length == 1 )
			{
				return compDescs[0];
			}

			return compDescs.FirstOrDefault( c => c.FlangeNode == flangeNode );
		}

		/// <summary>
		/// Searches the component, which has the flange node of <paramref name="flangeNode"/> assigned, within the
		/// member components of the robot team.
		/// </summary>
		/// <param name="flangeNode">Node to search for.</param>
		/// <returns>Found component description or <c>null</c>.</returns>
		public IComponentDescription SearchComponentByFlangeNodeInRoboTeamMembers( ISimNode flangeNode )
		{
			if ( RoboTeam == null )
			{
				return null;
			}

			// Builds a fresh description for every other team member on each call, so a member
			// without an attached controller throws here.
			foreach ( var member in RoboTeam.GetMembers().Where( m => m != Component ) )
			{
				var desc = new RobotComponentDescription( member.GetRobotController() );
				var hit = desc.SearchComponentByFlangeNode(flangeNode);
				if ( hit != null )
				{
					return hit;
				}
			}

			return null;
		}
	}
}
