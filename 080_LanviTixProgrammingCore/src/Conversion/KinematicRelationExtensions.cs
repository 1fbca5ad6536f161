using System;
using System.Collections.Generic;
using System.Linq;
using LanviTix.ProgrammingCore.Conversion.ComponentData;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Statements;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Conversion
{
	/// <summary>
	/// Provides static extension methods for robots, kinematics and robot frames.
	/// </summary>
	public static class KinematicRelationExtensions
	{
		/// <summary>
		/// Determines whether the specified robot is kss robot
		/// </summary>
		/// <param name="robot">The robot.</param>
		/// <returns>
		///   <c>true</c> if it is kss robot; otherwise, <c>false</c>.
		/// </returns>
		/// <exception cref="System.ArgumentNullException">robot</exception>
		public static bool IsKssRobot(this IRobot robot)
		{
			if (robot == null)
			{
				throw new ArgumentNullException(nameof(robot));
			}
			return IsKssRobot(robot.Component);
		}

		/// <summary>
		/// Determinding whether the component is robot which has landalia controller
		/// </summary>
		/// <param name="simComponent">The sim component.</param>
		/// <returns></returns>
		public static bool IsKssRobot(this ISimComponent simComponent)
		{
			// Invalid components are rejected first so no further property or behaviour is read
			// from them.
			if (!simComponent.IsValid)
			{
				return false;
			}

			// Reject those which has no robot executor
			if (!simComponent.RootNode.Behaviors.OfType<IRobotExecutor>().Any())
			{
				return false;
			}

			IRobotController robotController = simComponent.GetRobot()?.RobotController;
			if (robotController == null)
			{
				return false;
			}

			string trafoName = simComponent.GetProperty("TrafoName")?.Value as string;
			// A blank TrafoName or NONE in any case marks a robot not driven by this controller.
			if (string.IsNullOrWhiteSpace(trafoName) || "NONE".Equals(trafoName, StringComparison.InvariantCultureIgnoreCase))
			{
				// External robot
				return false;
			}
			else if (simComponent.GetPropertyValue<bool>("TrafoNameNotFoundInRobotsCatalog", false))
			{
				// TrafoName property found in KC, but not across robots catalogue
				return false;
			}

			return true;
		}

		/// <summary>
		/// Determines whether the controller of the specified robot is KRL Krc.
		/// </summary>
		/// <param name="robot">The robot.</param>
		/// <returns>
		///  <c>true</c> if KRL is activated; otherwise, <c>false</c>.
		/// </returns>
		/// <exception cref="System.ArgumentNullException">robot</exception>
		public static bool IsKrlActivated(this IRobot robot)
		{
			if (robot == null)
			{
				throw new ArgumentNullException(nameof(robot));
			}
			return IsKrlActivated(robot.Component);
		}

		/// <summary>
		/// Determining whether the controller of the component is KRL Krc 
		/// </summary>
		/// <param name="simComponent">The sim component.</param>
		/// <returns></returns>
		public static bool IsKrlActivated(this ISimComponent simComponent)
		{
			IRobotController robotController = simComponent.GetRootRobotController();
			// A missing link anywhere in the chain, or a disabled executor, counts as not
			// activated.
			IKrlRobotExecutor executor = robotController?.Node?.Component?.GetKrlExecutor();
			if (executor == null || !executor.IsEnabled)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Determines whether the specified component is kss kinematic.
		/// </summary>
		/// <param name="component">The component.</param>
		/// <returns>
		///   <c>true</c> if the specified component is kss kinematic; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsKssKinematic(this ISimComponent component)
		{
			// Only components with a servo controller qualify; then the component itself, its
			// workpiece positioner owner, and its positioned robot are checked in that order.
			if (component == null || !component.Behaviors.OfType<IServoController>().Any())
			{
				return false;
			}

			if (component.IsKssRobot())
			{
				return true;
			}

			var owner = component.GetWorkpiecePositionerOwnerRobot();
			if (owner != null)
			{
				if (owner.IsKssRobot())
				{
					return true;
				}
			}

			var robot = component.GetRobotPositionerRobot();
			if (robot != null)
			{
				if (robot.IsKssRobot())
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Gets the robot which workpiece positioned by calling component.
		/// </summary>
		/// <param name="component">The calling component.</param>
		/// <returns>The owner robot.</returns>
		public static ISimComponent GetWorkpiecePositionerOwnerRobot(this ISimComponent component)
		{
			foreach (var i in component.Behaviors.OfType<IOneToOneInterface>())
			{
				// Only sections with exactly one field, a Source field, count as the workpiece
				// positioner link; the first connected match wins.
				if (i.Sections.Count == 0)
				{
					continue;
				}
				foreach (var section in i.Sections)
				{
					if (section.Fields.Count != 1)
					{
						continue;
					}
					if (!(section.Fields[0].Type == SimInterfaceFieldType.Source))
					{
						continue;
					}
					if (!section.IsConnected)
					{
						continue;
					}
					var sim = section.ConnectedSection.Interface?.Node?.Component;
					if (sim != null)
					{
						return sim;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Determines whether the specified component is conveyor.
		/// </summary>
		/// <param name="component">The component.</param>
		/// <returns>
		///   <c>true</c> if the specified component is conveyor; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsConveyor(this ISimComponent component)
		{
			// Any valid behaviour whose name begins with Conveyor, in any case, marks a conveyor.
			return component.Behaviors.Any(b => b.IsValid && b.Name != null && b.Name.StartsWith("Conveyor", StringComparison.InvariantCultureIgnoreCase));
		}

		/// <summary>
		/// Gets the robot which positioned by calling component as robot positioner.
		/// </summary>
		/// <param name="component">The calling component.</param>
		/// <returns>The positioned robot.</returns>
		public static ISimComponent GetRobotPositionerRobot(this ISimComponent component)
		{
			foreach (var i in component.Behaviors.OfType<IOneToOneInterface>())
			{
				if (i.Sections.Count == 0)
				{
					continue;
				}

				foreach (var section in i.Sections)
				{
					if (!section.IsConnected)
					{
						continue;
					}
					// A section must carry both a RobotPositioner and a Source field; order of
					// fields does not matter.
					if (!section.Fields.Any(f => f.Type == SimInterfaceFieldType.RobotPositioner))
					{
						continue;
					}
					if (!section.Fields.Any(f => f.Type == SimInterfaceFieldType.Source))
					{
						continue;
					}

					var sim = section.ConnectedSection.Interface?.Node?.Component;
					if (sim != null)
					{
						return sim;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Gets the owner robot controller of the calling component which is root node
		/// </summary>
		/// <param name="component">The calling component.</param>
		/// <returns></returns>
		public static IRobotController GetRootRobotController(this ISimComponent component)
		{
			// Own controller takes precedence; otherwise the controller of the owner robot, then
			// of the positioned robot. Once an owner is found, its controller is returned even if
			// null, without trying the next source.
			var robotController = component.GetRobot()?.RobotController;
			if (robotController != null)
			{
				return robotController;
			}

			var wpOwnerRobot = component.GetWorkpiecePositionerOwnerRobot();
			if (wpOwnerRobot != null)
			{
				return wpOwnerRobot.GetRobot()?.RobotController;
			}

			var robotOwnerRobot = component.GetRobotPositionerRobot();
			if (robotOwnerRobot != null)
			{
				return robotOwnerRobot.GetRobot()?.RobotController;
			}

			return null;
		}

		/// <summary>
		/// Gets the owner robot controller of the calling component
		/// </summary>
		/// <param name="component">The calling component.</param>
		/// <returns></returns>
		public static IRobotController GetRobotController(this ISimComponent component)
		{
			return component.GetRobot()?.RobotController;
		}

		/// <summary>
		/// Determines whether the specified value is attached to kss kinematic.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="kinematicComponent">The kinematic component.</param>
		/// <returns>
		///   <c>true</c> if the specified value is attached to kss kinematic; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsAttachedToKssKinematic(this IRobotFrame value, out ISimComponent kinematicComponent)
		{
			var node = value.Node;
			// Walks up to the root; the nearest matching ancestor component is returned.
			while (node != null)
			{
				var component = node.Component;
				if (component != null && IsKssKinematic(component))
				{
					kinematicComponent = component;
					return true;
				}
				node = node.Parent;
			}

			kinematicComponent = null;
			return false;
		}

		/// <summary>
		/// Determines whether the specified value is attached to kinematic.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>
		///   <c>true</c> if the specified value is attached to kinematic; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsAttachedToKinematic(this IRobotFrame value)
		{
			IServoController externalController;
			return IsAttachedToKinematic(value, out externalController);
		}

		/// <summary>
		/// Determines whether the specified value is attached to kinematic and gets it.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="externalController">The servo controller of the kinematic.</param>
		/// <returns>
		///   <c>true</c> if the specified value is attached to kinematic; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsAttachedToKinematic(this IRobotFrame value, out IServoController externalController)
		{
			externalController = value.GetServoController();
			return externalController != null;
		}

		/// <summary>
		/// Gets the servo controller.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public static IServoController GetServoController(this IRobotFrame value)
		{
			var node = value.Node;
			while (node != null)
			{
				var controller = node.Component?.GetServoController();
				if (controller != null)
				{
					return controller;
				}
				node = node.Parent;
			}

			return null;
		}

		/// <summary>
		/// Gets the controller of the component.
		/// </summary>
		/// <param name="component">The component.</param>
		/// <returns>The servo controller.</returns>
		public static IServoController GetServoController(this ISimComponent component)
		{
			if (component == null)
			{
				return null;
			}

			return component.Behaviors.OfType<IServoController>().FirstOrDefault();
		}

		/// <summary>
		/// Gets the attached node, if exists, to flange node.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>The attached node. Null, if not attached to any node.</returns>
		public static ISimNode GetAttachedToFlangeNode(this IRobotFrame value)
		{
			var servoController = value.GetServoController();
			if (servoController == null)
			{
				return null;
			}
			// Materialised once so the parent walk does not re-run GetFlangeNodes for every node.
			var flangeNodes = servoController.GetFlangeNodes().ToArray();
			var node = value.Node;
			while (node != null)
			{
				if (flangeNodes.Contains(node))
				{
					return node;
				}

				node = node.Parent;
			}

			return null;
		}

		/// <summary>
		/// Determines whether the specified value is the robot positioner.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="robotController">The robot controller.</param>
		/// <returns>
		///   <c>true</c> if the specified value is the robot positioner; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsRobotPositioner(this ISimComponent value, IRobotController robotController)
		{
			var controller = value.Behaviors.OfType<IServoController>().FirstOrDefault();
			return controller != null && IsRobotPositioner(controller, robotController);
		}

		/// <summary>
		/// Determines whether the specified value is the robot positioner.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="robotController">The robot controller.</param>
		/// <returns>
		///   <c>true</c> if the specified value is the robot positioner; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsRobotPositioner(this IServoController value, IRobotController robotController)
		{
			// The target is disposed after the check; only reference identity with the positioner
			// counts.
			using (var target = robotController.CreateTarget())
			{
				return ReferenceEquals(target.RobotPositioner, value);
			}
		}

		/// <summary>
		/// Determines whether the specified value is the external kinematic.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="robotController">The robot controller.</param>
		/// <returns>
		///   <c>true</c> if the specified value is the external kinematic; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsWorkpiecePositioner(this ISimComponent value, IRobotController robotController)
		{
			var controller = value.Behaviors.OfType<IServoController>().FirstOrDefault();
			return controller != null && IsWorkpiecePositioner(controller, robotController);
		}

		/// <summary>
		/// Determines whether the specified value is the WorkpiecePosioner.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="robotController">The robot controller.</param>
		/// <returns>
		///   <c>true</c> if the specified value is the WorkpiecePosioner; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsWorkpiecePositioner(this IServoController value, IRobotController robotController)
		{
			using (var target = robotController.CreateTarget())
			{
				return target.WorkpiecePositioners.Any(workpiecePositioner => ReferenceEquals(workpiecePositioner, value));
			}
		}

		/// <summary>
		/// Determines whether the specified value is the external kinematic.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="robotController">The robot controller.</param>
		/// <returns>
		///   <c>true</c> if the specified value is the external kinematic; otherwise, <c>false</c>.
		/// </returns>
		[Obsolete("Use IsWorkpiecePositioner.")]
		public static bool IsExternalKinematic(this IServoController value, IRobotController robotController)
		{
			using (var target = robotController.CreateTarget())
			{
				return target.WorkpiecePositioners.Any(workpiecePositioner => ReferenceEquals(workpiecePositioner, value));
			}
		}

		/// <summary>
		/// Gets the transformation of the value in the frame target of the robot.
		/// </summary>
		/// <param name="value">The frame.</param>
		/// <param name="robotController">The robotcontroller.</param>
		/// <returns>transformation</returns>
		public static Matrix TransformationInRobotFlange(this IRobotFrame value, IRobotController robotController)
		{
			// The walk starts from the frame's own offset to its node, then left-multiplies each
			// node's offset to its parent until the flange is met, so the product is expressed in
			// flange coordinates. Example: frame 10 mm along X in node A, A 50 mm along X in
			// flange, gives 60 mm along X.
			var matrix = value.TransformationInReference;
			var node = value.Node;
			while (node != null)
			{
				if (ReferenceEquals(robotController.FlangeNode, node))
				{
					return matrix;
				}
				matrix = node.TransformationInReference * matrix;

				node = node.Parent;
			}

			// If the flange is never reached the loop runs to the root and the result is in the
			// root's frame, not the flange's; no exception is thrown here, unlike
			// TransformationIn.
			return matrix;
		}

		/// <summary>
		/// Gets the transformation of the value in the frame target of the robot.
		/// </summary>
		/// <param name="node">The sim node.</param>
		/// <param name="robotController">The robotcontroller.</param>
		/// <returns>transformation</returns>
		public static Matrix TransformationInRobotFlange(this ISimNode node, IRobotController robotController)
		{
			// Starts from identity (zero rotation and translation) because a node has no frame
			// offset of its own; if the node is the flange itself, identity is returned.
			var matrix = new Matrix();
			matrix.SetWPR(new Vector3(0, 0, 0));
			matrix.SetP(new Vector3(0, 0, 0));
			
			while (node != null)
			{
				if (ReferenceEquals(robotController.FlangeNode, node))
				{
					return matrix;
				}
				matrix = node.TransformationInReference * matrix;

				node = node.Parent;
			}

			return matrix;
		}

		/// <summary>
		/// Gets the number of nodes on the way robotcontroller flange.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="robotController">The robot controller.</param>
		/// <returns>The number of nodes.</returns>
		public static int NodeCountToRobotFlange(this IRobotFrame value, IRobotController robotController)
		{
			// Counts the nodes passed before the flange is met; 0 means the frame sits directly on
			// the flange. If the flange is never met, the total chain length is returned, which
			// cannot be told apart from a real count.
			int count = 0;
			var node = value.Node;
			while (node != null)
			{
				if (ReferenceEquals(robotController.FlangeNode, node))
				{
					return count;
				}
				count++;

				node = node.Parent;
			}

			return count;
		}

		/// <summary>
		/// Gets the transformation from value to servocontroller node.
		/// </summary>
		/// <param name="value">The frame.</param>
		/// <param name="servoController">The servo controller.</param>
		/// <returns>transformation</returns>
		public static Matrix TransformationIn(this IRobotFrame value, IServoController servoController)
		{
			return TransformationIn(value, servoController.FlangeNode);
		}

		/// <summary>
		/// Gets the transformation from value to servocontroller node.
		/// </summary>
		/// <param name="value">The frame.</param>
		/// <param name="flangeNode">The servoController flange node.</param>
		/// <returns>transformation</returns>
		public static Matrix TransformationIn(this IRobotFrame value, ISimNode flangeNode)
		{
			// Same accumulation as TransformationInRobotFlange, but a frame that never reaches the
			// given node throws instead of returning a root-relative matrix.
			var matrix = value.TransformationInReference;
			var node = value.Node;
			while (node != null)
			{
				if (ReferenceEquals(flangeNode, node))
				{
					return matrix;
				}
				matrix = node.TransformationInReference * matrix;
				node = node.Parent;
			}
			// flangeNode must be non-null here; a null flangeNode matches nothing and then fails
			// while building the message.
			throw new InvalidOperationException($"Robot frame {value.Name} is not attached to {flangeNode.Component.Name} ({flangeNode.Name}).");
		}

		public static Matrix TransformationIn(this ISimNode node, IServoController servoController)
		{
			var matrix = new Matrix();
			matrix.SetWPR(new Vector3(0, 0, 0));
			matrix.SetP(new Vector3(0, 0, 0));
			var current = node;
			while (current != null)
			{
				if (ReferenceEquals(servoController.FlangeNode, current))
				{
					return matrix;
				}
				matrix = current.TransformationInReference * matrix;
				current = current.Parent;
			}
			// node may be null, so its name is read with ?. while the servo controller is assumed
			// present.
			throw new InvalidOperationException($"Robot frame {node?.Name} is not attached to {servoController.Node.Component.Name}.");
		}

		/// <summary>
		/// Gets the matrix corr. to the base or tools position.
		/// </summary>
		/// <param name="toolOrBase">The robot frame.</param>
		/// <returns>
		/// The position.
		/// </returns>
		public static Matrix GetPosition(this IRobotFrame toolOrBase)
		{
			// Bases are placed in robot world or on a servo flange; anything not a base is treated
			// as a tool and placed on the owner robot's flange.
			if (toolOrBase.IsBase())
			{
				return toolOrBase.GetBasePosition();
			}
			return toolOrBase.GetToolPosition();
		}


		/// <summary>
		/// Gets the number of nodes on the way to attached flange.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="servoController">The robot controller.</param>
		/// <returns>The number of nodes.</returns>
		public static int NodeCountToServoFlange(this IRobotFrame value, IServoController servoController)
		{
			int count = 0;
			var node = value.Node;
			while (node != null)
			{
				if (ReferenceEquals(servoController.FlangeNode, node))
				{
					return count;
				}
				count++;

				node = node.Parent;
			}
			// Unlike NodeCountToRobotFlange, a frame outside the servo chain is treated as an
			// error.
			throw new InvalidOperationException($"Robot frame {value.Name} is not attached to robot {servoController.Name}.");
		}

		/// <summary>
		/// Gets the number of nodes on the way to flange node.
		/// </summary>
		/// <param name="value">The node.</param>
		/// <param name="flangeNode">The node we are counting to.</param>
		/// <returns>The number of nodes.</returns>
		public static int NodeCount(this IRobotFrame value, ISimNode flangeNode)
		{
			int count = 0;
			var node = value.Node;
			while (node != null)
			{
				if (ReferenceEquals(flangeNode, node))
				{
					return count;
				}
				count++;

				node = node.Parent;
			}

			throw new InvalidOperationException($"Robot frame {value.Name} is not attached to the expected flange node {flangeNode.Component.Name}->{flangeNode.Name}.");
		}

		/// <summary>
		/// Gets the number of nodes on the way to robotcontroller world node.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="robotController">The robot controller.</param>
		/// <returns>The number of nodes.</returns>
		public static int NodeCountToRobotWorld(this IRobotFrame value, IRobotController robotController)
		{
			int count = 0;
			var node = value.Node;
			while (node != null)
			{
				if (ReferenceEquals(robotController.RobotWorldNode, node))
				{
					return count;
				}
				count++;

				node = node.Parent;
			}

			// As with the flange count, a missing robot world node yields the full chain length
			// rather than an error.
			return count;
		}

		/// <summary>
		/// Gets the transformation in the robot world
		/// </summary>
		/// <param name="value">The visual object.</param>
		/// <param name="robotController">The robot controller. For normal robot, it is its own robot controller, while for external kinematics, it is the robot on the kinematic.</param>
		/// <returns>The transformation in robot world.</returns>
		public static Matrix TransformationInRobotWorld(this IRobotFrame value, IRobotController robotController)
		{
			var matrix = value.TransformationInWorld;
			var worldNode = robotController.RobotWorldNode;
			if (worldNode == null)
			{
				return matrix;
			}
			// Converts from sim world into robot world by removing the robot world node's
			// placement; with no robot world node, world and robot world coincide.
			return worldNode.TransformationInWorld.Inverse() * matrix;
		}

		/// <summary>
		/// Gets the transformation in the robot world
		/// </summary>
		/// <param name="value">The visual object.</param>
		/// <param name="robotController">The robot controller. For normal robot, it is its own robot controller, while for external kinematics, it is the robot on the kinematic.</param>
		/// <returns>The transformation in robot world.</returns>
		public static Matrix TransformationInRobotWorld(this ISimComponent value, IRobotController robotController)
		{
			// A component mounted under another node may ride on a robot positioner; its pose is
			// then taken from that positioner so the positioner's placement is used instead of the
			// component's own.
			var parent = value.RootNode?.Parent;
			if (parent != null && !parent.IsWorldRootNode)
			{
				// The positioner is looked up through the component's own robot controller, while
				// the matrix is expressed in the robotController passed in.
				var robotPositioner = GetRobotController(value)?.GetRobotPositioner();
				if (robotPositioner != null)
				{
					return TransformationInRobotWorld(robotPositioner, robotController);
				}
			}

			var matrix = value.TransformationInWorld;
			var worldNode = robotController.RobotWorldNode;
			if (worldNode == null)
			{
				return matrix;
			}

			return worldNode.TransformationInWorld.Inverse() * matrix;
		}

		/// <summary>
		/// Get the transformation in the robot world using the specified joint values
		/// </summary>
		/// <param name="joints">The joint positions</param>
		/// <param name="robotController">The robot controller</param>
		/// <returns>The TransformationInRobotWorld</returns>
		public static Matrix TransformationInRobotWorld(this JointValues joints, IRobotController robotController, out int configuration)
		{
			using (var target = robotController.CreateTarget())
			{
				// Empty base and tool names make the target matrix the bare flange pose in robot
				// world, independent of any configured frame.
				target.BaseName = String.Empty;
				target.ToolName = String.Empty;
				target.ExternalTcp = false;
				target.UseJointValues = true;
				target.SetAllJointValues(joints.AllJoints);
				// Configuration must be read after the joint values are set so it reflects these
				// joints.
				configuration = target.CurrentConfiguration;
				return target.TargetMatrix;
			}
		}

		/// <summary>
		/// Get the transformation for the specified joint values in the specified reference frame
		/// </summary>
		/// <param name="jointValues">The joints</param>
		/// <param name="frameData">The frame data containing base, tool and reference indices</param>
		/// <param name="robotController">The robot controller</param>
		/// <returns>The matrix</returns>
		public static Matrix TransformationInReference(this JointValues jointValues, FrameData frameData, IRobotController robotController)
		{
			using (var target = robotController.CreateTarget())
			{
				// A null index selects no base or tool; a set index must be valid for Bases or
				// Tools, or the indexer fails.
				target.BaseName = (frameData.BaseIndex == null) ? String.Empty : robotController.Bases[frameData.BaseIndex.Value].Name;
				target.ToolName = (frameData.ToolIndex == null) ? String.Empty : robotController.Tools[frameData.ToolIndex.Value].Name;
				target.ExternalTcp = frameData.IsExternalTcp;
				target.UseJointValues = true;
				target.SetAllJointValues(jointValues.AllJoints);
				return target.TargetMatrix;
			}
		}


		/// <summary>
		/// Translates a matrix in the world into a matrix expressed in the frame of the RobotWorld. Robot kinematics in Create3D do not necessarily operate in the world frame, they can operate relative to another entity in the scene.
		/// </summary>
		/// <param name="transformationInWorld">The transformation in world.</param>
		/// <param name="robotController">The robot controller.</param>
		/// <returns></returns>
		public static Matrix ToRobotWorld(this Matrix transformationInWorld, IRobotController robotController)
		{
			var robotWorldNode = robotController.RobotWorldNode;
			if (robotWorldNode == null)
			{
				return transformationInWorld;
			}
			return robotWorldNode.TransformationInWorld.Inverse() * transformationInWorld;
		}

		/// <summary>
		/// Translates a matrix in the robot world node into a matrix expressed in the world. Robot kinematics in Create3D do not necessarily operate in the world frame, they can operate relative to another entity in the scene.
		/// </summary>
		/// <param name="transformationInRobotWorld">The transformation in robotworldnode.</param>
		/// <param name="robotController">The robot controller.</param>
		public static Matrix ToSimWorld(this Matrix transformationInRobotWorld, IRobotController robotController)
		{
			// Inverse of ToRobotWorld, but RobotWorldNode must not be null here, unlike in
			// ToRobotWorld.
			return robotController.RobotWorldNode.TransformationInWorld * transformationInRobotWorld;
		}

		public static ISimComponent GetRobotPositioner(this IRobotController controller)
		{
			// Matched by exact, case-sensitive behaviour name; a same-named behaviour of another
			// type gives null.
			var robotPosi = controller.Node.Component.Behaviors.FirstOrDefault(f => f.Name == @"RobotPositioner") as IOneToOneInterface;
			if (robotPosi == null)
			{
				return null;
			}

			return robotPosi.ConnectedComponents?.FirstOrDefault();
		}

		public static bool HasMultipleFlangeNodes(this IServoController controller)
		{
			// Count() enumerates the iterator fully each call.
			return controller.GetFlangeNodes().Count() > 1;
		}

		public static IEnumerable<ISimNode> GetFlangeNodes(this IServoController controller)
		{
			// A joint link whose children include another joint link is intermediate; only links
			// with no joint child are flanges. A servo with a branching chain therefore yields
			// more than one flange.
			var allJointNodes = controller.Joints.Select(j => j.Dof.Link).ToList();
			foreach (var joint in controller.Joints)
			{
				var children = joint.Dof.Link.Children;
				if (children != null)
				{
					if (children.Any(c => allJointNodes.Contains(c)))
					{
						continue;
					}
				}
				yield return joint.Dof.Link;
			}
		}

		/// <summary>
		/// Gets the axis index of the ServoController.
		/// </summary>
		/// <param name="simNode">The simulation node.</param>
		/// <returns>Axis number or -1 if it does not belong to a servo controller.</returns>
		public static int GetServoControllerIndex(this ISimNode simNode)
		{
			var servoController = simNode.Component.GetServoController();
			if (servoController == null)
			{
				return -1;
			}

			int i = 0;
			foreach (var joint in servoController.Joints)
			{
				// The index is the joint's position in Joints, counting from 0, and matches by
				// reference only.
				if (ReferenceEquals(joint.Dof.Link, simNode))
				{
					return i;
				}
				i++;
			}

			return -1;
		}

		public static IEnumerable<ISimComponent> GetConnectedComponents(this IRobotController controller)
		{
			var node = controller?.RootNode?.Component;
			if (node == null)
			{
				yield break;
			}
			foreach(var ret in node.GetConnectedComponents())
            {
				yield return ret;
            }
		}

		public static IEnumerable<ISimComponent> GetConnectedComponents(this ISimComponent component)
		{
			// A component reachable through several interfaces is yielded once, in first-seen
			// order.
			var handled = new HashSet<ISimComponent>();
			// Invalid behaviours are skipped so stale interfaces contribute no components.
			foreach (var i in component.Behaviors.Where(b => b.IsValid).OfType<ISimInterface>())
			{
				foreach (var other in i.ConnectedComponents)
				{
					if (!handled.Contains(other))
					{
						handled.Add(other);
						yield return other;
					}
				}
			}
		}

		public static IRobotComponentDescription GetRobotDescription(this IRobotController controller)
		{
			return new RobotComponentDescription(controller);
		}

		private static Matrix GetToolPosition(this IRobotFrame value)
		{
			var ownerRobotController = value.GetOwnerRobotController();
			if (ownerRobotController == null)
			{
				throw new InvalidOperationException($"Robot controller for tool {value.Name} not found.");
			}

			return value.TransformationInRobotFlange(ownerRobotController);
		}

		private static Matrix GetBasePosition(this IRobotFrame value)
		{
			// World bases are relative to robot world; other bases are relative to the kinematic's
			// flange.
			if (value.GetBaseType() == BaseType.World)
			{
				var ownerRobotController = value.GetOwnerRobotController();
				if (ownerRobotController == null)
				{
					throw new InvalidOperationException($"Robot controller for base {value.Name} not found.");
				}
				var matrix = value.TransformationInRobotWorld(ownerRobotController);
				return matrix;
			}
			else
			{
				if (value.GetServoController() == null)
				{
					throw new InvalidOperationException($"Servo controller for base {value.Name} not found.");
				}
				// Prefers the flange the frame actually hangs under, which matters when the servo
				// has several flanges; otherwise the servo's own FlangeNode is used and
				// TransformationIn throws if the frame is not below it.
				var flangeNode = value.GetAttachedToFlangeNode() ?? value.GetServoController().FlangeNode;
				var matrix = value.TransformationIn(flangeNode);
				return matrix;
			}
		}
	}
}
