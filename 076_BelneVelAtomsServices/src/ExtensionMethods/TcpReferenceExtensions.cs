#region

using JetBrains.Annotations;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using Syritia.ObjectStore;

#endregion

namespace BelneVel.AtomsServices.ExtensionMethods
{
	/// <summary>
	/// Extension methods for the kinematic interface of <see cref="ITcpReference"/>.
	/// </summary>
	[PublicAPI]
	public static class TcpReferenceExtensions
	{
		/// <summary>
		/// Gets the kinematic machine the tcp belongs to, searching upwards through the parent frames.
		/// </summary>
		/// <param name="tcpReference">the tcpReference determining the TCP to use.</param>
		/// <returns>The kinematic machine, or <see langword="null"/> if none was found.</returns>
		public static IKinematicMachine GetParentKinematicMachine(this ITcpReference tcpReference)
		{
			// A TCP attached directly to a machine returns that machine without walking any
			// frames.
			var kinematicMachine = tcpReference.PhysicalObject as IKinematicMachine;
			if (kinematicMachine != null)
			{
				return kinematicMachine;
			}
			var parentFrame = tcpReference.GeometricState.ParentFrame;
			if (parentFrame == null)
			{
				return null;
			}
			kinematicMachine = parentFrame.PhysicalObject as IKinematicMachine;
			// Walk up the parent frames until a machine is found or a frame has no parent.
			// Kinematic nodes are not machines, so the walk goes on past them.
			while (kinematicMachine == null)
			{
				parentFrame = parentFrame.GeometricState.ParentFrame;
				if (parentFrame == null)
				{
					break;
				}
				kinematicMachine = parentFrame.PhysicalObject as IKinematicMachine;
			}
			return kinematicMachine;
		}


		/// <summary>
		/// The position of the Tcp depending on the kinematic values of the nodes.
		/// The position ist given in relation to the root frame of the kinematic the tcp has been added to.
		/// </summary>
		/// <param name="tcpReference">the tcpReference determining the TCP to use.</param>
		/// <param name="frameReference">Frame, to calculate Tcp Position relative to.</param>
		/// <returns>Pose in root frame of the kinematic.</returns>
		public static Frame GetTcpPositionInKinematicMachine(this ITcpReference tcpReference,
			[NotNull] IFrameReference frameReference)
		{
			// walk up to the root frame of the kinematic
			var valueList = new System.Collections.Generic.List<Frame> {tcpReference.Tcp.Offset};

			// The walk stops at the first kinematic node or machine, at the given frame, or at the
			// root. Each step adds the state's own offset and then the parent frame's offset.
			var geometricState = tcpReference.GeometricState;
			IPhysicalObject physicalObject = geometricState.PhysicalObject;
			IFrameReference parentFrameReference = geometricState.ParentFrame;

			while (!(physicalObject is IKinematicNode) && !(physicalObject is IKinematicMachine))
			{
				if (parentFrameReference == frameReference)
				{
					break;
				}
				if (parentFrameReference == null)
				{
					break;
				}
				valueList.Add(geometricState.Offset);
				valueList.Add(parentFrameReference.GeometricFrame.Offset);

				physicalObject = parentFrameReference.PhysicalObject;
				geometricState = parentFrameReference.GeometricState;
				parentFrameReference = geometricState.ParentFrame;
			}

			// The list runs from the TCP outwards and is multiplied from the last entry back.
			// Example: [tcp, state, parent] gives Zero·parent·state·tcp.
			var result = Frame.Zero;
			for (int i = valueList.Count - 1; i >= 0; i--)
			{
				result = result.Multiply(valueList[i]);
			}
			return result;
		}
		/// <summary>
		/// The position of the TCP depending on the kinematic values of the nodes.
		/// The position is given in relation to the given Frame.
		/// </summary>
		/// <param name="tcpReference">the tcpReference determining the TCP to use.</param>
		/// <param name="nodeValues">the node values.</param>
		/// <param name="frameReference">The frame reference.</param>
		/// <returns>Pose relation to the given frame reference.</returns>
		public static Frame GetTcpPositionInFrameReference(this ITcpReference tcpReference,
			System.Collections.Generic.Dictionary<IKinematicNode, double> nodeValues,
			IFrameReference frameReference)
		{
			var valueList = new System.Collections.Generic.List<Frame>();

			IKinematicMachine rootKinematicMachine = tcpReference.GetParentKinematicMachine();
			bool bTraverseUp = true;

			IGeometricState geometricState;
			if (rootKinematicMachine == null)
			{
				valueList.Add(tcpReference.Tcp.Offset);
				geometricState = tcpReference.GeometricState;
			}
			else
			{
				// The machine's pose for nodeValues is taken relative to its own root, so its
				// internal frames are not walked one by one.
				valueList.Add(rootKinematicMachine.GetTcpPosition(Frame.Zero, tcpReference, nodeValues));
				// check whether the kinematic's root frame is the reference.
				geometricState = rootKinematicMachine.GeometricStates[0];
				// With a null frameReference (world), a machine whose root has no parent stops
				// here. The result is then only the machine's pose.
				if (geometricState.ParentFrame == frameReference || geometricState.ParentFrame == null)
				{
					bTraverseUp = false;
				}
				else
				{
					valueList.Add(geometricState.Offset);
					valueList.Add(geometricState.ParentFrame.GeometricFrame.Offset);
					geometricState = geometricState.ParentFrame.GeometricState;
				}
			}

			IPhysicalObject physicalObject = geometricState.PhysicalObject;
			IFrameReference parentFrameReference = geometricState.ParentFrame;

			if (bTraverseUp)
			{
				while (true)
				{
					Frame frame;
					// Each level adds one pose. An enclosing machine adds its pose, a node adds
					// its machine's pose, and a static object adds Frame.Zero.
					if (physicalObject is IKinematicMachine)
					{
						frame = ((IKinematicMachine) physicalObject).GetTcpPosition(Frame.Zero, Frame.Zero, nodeValues);
					}
					else if (physicalObject is IKinematicNode)
					{
						IKinematicMachine parentKinematicMachine =
							((IKinematicNode) physicalObject).KinematicMachine;
						frame = parentKinematicMachine.GetTcpPosition(Frame.Zero, Frame.Zero, nodeValues);
						// Skip up to the machine's own state so its internal frames are not added
						// a second time. The machine must be an ancestor of this state.
						while (geometricState.PhysicalObject != parentKinematicMachine)
						{
							geometricState = geometricState.ParentFrame.GeometricState;
						}
						parentFrameReference = geometricState.ParentFrame;
					}
					else
					{
						frame = Frame.Zero;
					}
					valueList.Add(frame);
					if (parentFrameReference == frameReference)
					{
						break;
					}
					if (parentFrameReference == null)
					{
						break;
					}
					valueList.Add(geometricState.Offset);
					valueList.Add(parentFrameReference.GeometricFrame.Offset);

					physicalObject = parentFrameReference.PhysicalObject;
					geometricState = parentFrameReference.GeometricState;
					parentFrameReference = geometricState.ParentFrame;
				}
			}
			// Same composition order as above: outermost frame first, TCP pose last.
			var result = Frame.Zero;
			for (int i = valueList.Count - 1; i >= 0; i--)
			{
				result = result.Multiply(valueList[i]);
			}
			return result;
		}


		/// <summary>
		/// The position of the Tcp depending on the kinematic values of the nodes.
		/// The position is given in relation to the world frame (frame reference == <see langword ="null"/>).
		/// </summary>
		/// <param name="tcpReference">The tcpReference determining the TCP to use.</param>
		/// <param name="nodeValues">The node values.</param>
		/// <returns>Pose in world frame.</returns>
		public static Frame GetTcpPositionInWorld(this ITcpReference tcpReference,
			System.Collections.Generic.Dictionary<IKinematicNode, double> nodeValues)
		{
			// A null frame reference means the walk ends only at a frame with no parent.
			return tcpReference.GetTcpPositionInFrameReference(nodeValues, null);
		}

		/// <summary>
		/// Gets the display name of the tcp reference containing the name of the kinematic machine.
		/// </summary>
		/// <param name="tcpReference">The tcp reference.</param>
		/// <returns>Display name with machine name.</returns>
		public static string GetMoreSpecificDisplayName(this ITcpReference tcpReference)
		{
			// A TCP on a node is named after the node's machine. Example: "Tool(Robot)" rather
			// than the node's name.
			IPhysicalObject physicalObject = tcpReference.PhysicalObject;
			if (physicalObject is IKinematicNode)
			{
				physicalObject = (physicalObject as IKinematicNode).KinematicMachine;
			}
			return string.Format("{0}({1})", tcpReference.Tcp.DefaultName(), physicalObject.DefaultName());
		}
	}
}
