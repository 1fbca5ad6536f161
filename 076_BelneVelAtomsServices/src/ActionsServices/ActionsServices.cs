/*
 * Edits the action and profile nodes that hang on a path's motion nodes, creating new domain
 * objects through the store's domain object manager. Adding a command call gives an action node a
 * new action with an execute-command statement and fills its call parameters from the supplied
 * arguments. The move methods reattach a node to another motion node only when that node differs,
 * then set its distance and, where given, its expression.
 */
using System;
using System.Linq;

using Syritia.ObjectStore;

using JetBrains.Annotations;

using BelneVel.Atoms.Actions;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Path;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServicesInterfaces.ActionsServices;

namespace BelneVel.AtomsServices.ActionsServices
{
	public class ActionsServices : IActionsServices
	{
		#region Constructors

		public ActionsServices(IObjectStore objectStore)
		{
			this.objectStore = objectStore;
		}

		#endregion

		#region Other members

		public IAction AddExecuteCommandAction(IActionNode actionNode, ICommandSubroutineDescription command, IActiveDevice activeDevice,
			object[] parameters)
		{
			if (actionNode == null)
			{
				throw new ArgumentNullException("actionNode");
			}

			if (command == null)
			{
				throw new ArgumentNullException("command");
			}

			if (activeDevice == null)
			{
				throw new ArgumentNullException("activeDevice", "Who the hell should execute this?");
			}

			// create new action
			IAction action = actionNode.Actions.AddNew();

			// create new execute command statement
			IExecuteCommandStatement executeCommandStatement =
				this.objectStore.DomainObjectManager.CreateDomainObject(typeof(IExecuteCommandStatement)) as IExecuteCommandStatement;
			action.DisplayName = string.Format("Call {0}", command);
			executeCommandStatement.Command = command;
			executeCommandStatement.TargetDevice = activeDevice;

			// add this statement to the action
			action.Statement = executeCommandStatement;

			// With a null array the statement gets no call parameters, but the action is still
			// attached and returned.
			if (parameters == null)
			{
				return action;
			}

			// initialize them with the given parameters
			for (int index = 0, count = Math.Min(command.Parameters.Count, parameters.Length); index < count;
				index++)
			{
				// Only the first min(command parameter count, array length) values are used, and
				// null entries are skipped. Example: a command with three parameters and arguments
				// {5, null, "x"} gives two call parameters, targeting parameters 0 and 2.
				if (parameters[index] != null)
				{
					ICallParameter callParameter = executeCommandStatement.Parameters.AddNew();
					// The target is taken by the same index as the argument, so the mapping stays
					// correct when earlier nulls were skipped.
					callParameter.Target = command.Parameters[index].Parameter;

					// set value of callParameter.Value property to specified parameter
					TargetValueType parameter = new TargetValueType(parameters[index]);
					callParameter.Value = parameter;
				}
			}

			return action;
		}

		public IActionNode CreateActionNode(string displayName, IMotionNode motionNode, double distance)
		{
			if (motionNode == null)
			{
				throw new ArgumentNullException("motionNode");
			}

			IActionNode actionNode =
				this.objectStore.DomainObjectManager.CreateDomainObject(typeof(IActionNode)) as IActionNode;
			actionNode.DisplayName = displayName;
			actionNode.Distance = distance;

			motionNode.ActionNodes.Add(actionNode);
			// The node goes into the motion node's collection and then the path's; the caller gets
			// what the path collection's Add returns.
			return motionNode.Path.ActionNodes.Add(actionNode);
		}

		[Obsolete("Use path.GetProfileFor extension method instead.")]
		public IParameterProfile GetParameterProfile(IPath path, IParameterDescription target)
		{
			if (path == null)
			{
				throw new ArgumentNullException("path");
			}

			return path.GetProfileFor(target);
		}

		public void MoveActionNode(IActionNode actionNode, IMotionNode newMotionNode, double newDistance)
		{
			if (actionNode == null)
			{
				throw new ArgumentNullException("actionNode");
			}

			if (newMotionNode == null)
			{
				throw new ArgumentNullException("newMotionNode");
			}

			if (newMotionNode.Path == null)
			{
				throw new ArgumentException("Provided motion node is not on a valid path");
			}

			// Interface != compares references, so the node is detached and re-added only for a
			// different motion node; the distance is set in either case.
			if (actionNode.MotionNode != newMotionNode)
			{
				// It is removed before being added, so it never sits in two motion nodes, and its
				// current MotionNode must be non-null here.
				actionNode.MotionNode.ActionNodes.Remove(actionNode);
				newMotionNode.ActionNodes.Add(actionNode);
			}
			actionNode.Distance = newDistance;
		}

		public void MoveProfileNode(IProfileNode profileNode, IMotionNode newMotionNode
			, double newDistance, string expression)
		{
			if (profileNode == null)
			{
				throw new ArgumentNullException("profileNode");
			}

			if (newMotionNode == null)
			{
				throw new ArgumentNullException("newMotionNode");
			}

			if (newMotionNode.Path == null)
			{
				throw new ArgumentException("Provided motion node is not on a valid path");
			}

			// Same reattach rule as MoveActionNode, on ProfileNodes, and the expression is
			// assigned as given, including null.
			if (profileNode.MotionNode != newMotionNode)
			{
				profileNode.MotionNode.ProfileNodes.Remove(profileNode);
				newMotionNode.ProfileNodes.Add(profileNode);
			}
			profileNode.Distance = newDistance;
			profileNode.Expression = expression;
		}

		public void MoveProfileNode(IProfileNode profileNode, IMotionNode newMotionNode,
			double newDistance)
		{
			if (profileNode == null)
			{
				throw new ArgumentNullException("profileNode");
			}

			if (newMotionNode == null)
			{
				throw new ArgumentNullException("newMotionNode");
			}

			if (newMotionNode.Path == null)
			{
				throw new ArgumentException("Provided motion node is not on a valid path");
			}

			if (profileNode.MotionNode != newMotionNode)
			{
				profileNode.MotionNode.ProfileNodes.Remove(profileNode);
				newMotionNode.ProfileNodes.Add(profileNode);
			}
			profileNode.Distance = newDistance;
		}

		public void MoveProfileNode(IProfileNode profileNode, string expression)
		{
			if (profileNode == null)
			{
				throw new ArgumentNullException("profileNode");
			}

			// Only the expression changes; the motion node and distance stay as they are.
			profileNode.Expression = expression;
		}

		public void RemoveActionNode(IActionNode actionNode)
		{
			if (actionNode == null)
			{
				throw new ArgumentNullException("actionNode");
			}

			actionNode.Remove();
		}

		public void RemoveProfileNode(IProfileNode profileNode)
		{
			if (profileNode == null)
			{
				throw new ArgumentNullException("profileNode");
			}

			profileNode.Remove();
		}

		#endregion

		#region Instance Fields

		[NotNull]
		readonly IObjectStore objectStore;

		#endregion
	}
}
