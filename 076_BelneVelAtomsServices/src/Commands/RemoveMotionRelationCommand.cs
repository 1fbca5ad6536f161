/*
 * Undoes one of two motion relations between a master kinematic machine and a slave object. For
 * AttachedToFlange, it clears the slave's first geometric state if its parent kinematic is the
 * master. For CoupledMathematically, it drops the master from the slave's motion masters and
 * removes every slave-owned reference to a TCP or base on any master node. RelationType, Master
 * and Slave come from the constructor or the properties. DetachFromFlange and
 * RemoveMathematicallyCoupling set all three and run the command.
 */
using System.Linq;
using Syritia.ObjectStore;
using BelneVel.AtomsServices.ExtensionMethods;

namespace BelneVel.AtomsServices.Commands
{
	public class RemoveMotionRelationCommand : CommandBase, IRemoveMotionRelationCommand
	{
		public RemoveMotionRelationCommand(IObjectStore objectStore)
			: base(objectStore)
		{
		}

		public RemoveMotionRelationCommand(
			IObjectStore objectStore,
			MotionRelationType relationType,
			Atoms.KinematicMachine.IKinematicMachine master,
			Atoms.PhysicalObject.IPhysicalObject slave)
			: base(objectStore)
		{
			RelationType = relationType;
			Master = master;
			Slave = slave;
		}

		public MotionRelationType RelationType { get; set; }

		public Atoms.KinematicMachine.IKinematicMachine Master { get; set; }

		public Atoms.PhysicalObject.IPhysicalObject Slave { get; set; }

		public override string CommandName
		{
			get
			{
				return "BelneVel.RemoveMotionRelationCommand";
			}
		}

		public void DetachFromFlange(Atoms.KinematicMachine.IKinematicMachine master, Atoms.PhysicalObject.IPhysicalObject slave)
		{
			Master = master;
			Slave = slave;
			RelationType = MotionRelationType.AttachedToFlange;

			Execute();
		}

		public void RemoveMathematicallyCoupling(Atoms.KinematicMachine.IKinematicMachine master, Atoms.KinematicMachine.IKinematicMachine slave)
		{
			Master = master;
			Slave = slave;
			RelationType = MotionRelationType.CoupledMathematically;

			Execute();
		}

		protected override void DoExecute()
		{
			switch (RelationType)
			{
				case MotionRelationType.AttachedToFlange:
					ExecuteDetachFromFlange(Master, Slave);
					break;
				case MotionRelationType.CoupledMathematically:
					// Slave is cast to a kinematic machine here. A slave that is another kind of
					// physical object throws InvalidCastException.
					ExecuteRemoveMathematicallyCoupling(Master, (Atoms.KinematicMachine.IKinematicMachine)Slave);
					break;
				default:
					throw new System.ArgumentOutOfRangeException();
			}
		}

		private static void ExecuteDetachFromFlange(Atoms.KinematicMachine.IKinematicMachine master, Atoms.PhysicalObject.IPhysicalObject slave)
		{
			// Returns unchanged when the slave hangs from some other kinematic, so only the
			// master's attachment is cleared.
			if (slave.GetParentKinematic() != master)
			{
				return;
			}

			slave.GeometricStates[0].ParentFrame = null;
			slave.GeometricStates[0].Offset = Atoms.Kinematic.Frame.Zero;
		}

		private static void ExecuteRemoveMathematicallyCoupling(Atoms.KinematicMachine.IKinematicMachine master, Atoms.KinematicMachine.IKinematicMachine slave)
		{
			var motionMasters = slave.MotionMasters;
			// The master is removed only if present, and the reference cleanup below runs either
			// way.
			if (motionMasters.Contains(master))
			{
				motionMasters.Remove(master);
			}

			var allTcps = master.GetAllTcpsOfAllNodes();

			foreach (var tcp in allTcps)
			{
				// Find each frame reference to these Tcps.
				foreach (var tcpReference in GetReferencesFor(tcp))
				{
					// If the owner of the frame reference is the slave, delete the reference.
					if (GetReferenceOwner(tcpReference) == slave)
					{
						tcpReference.Remove();
					}
				}
			}

			// Repeats the TCP cleanup above for base frames, removing slave-owned frame references
			// to them.
			var allFrames = master.GetAllBasesOfAllNodes();

			foreach (var frame in allFrames)
			{
				// Find each frame reference to these frames.
				foreach (var frameReference in GetReferencesFor(frame))
				{
					// If the owner of the frame reference is the slave, delete the reference.
					if (GetReferenceOwner(frameReference) == slave)
					{
						frameReference.Remove();
					}
				}
			}
		}

		/// <summary>
		/// Resolves the machine that owns a reference: a kinematic node's machine, the object
		/// itself when it is a machine, or null otherwise. Null never equals the slave, so those
		/// references are kept.
		/// </summary>
		private static Atoms.KinematicMachine.IKinematicMachine GetReferenceOwner(Atoms.PhysicalObject.IFrameTcpBaseReference reference)
		{
			var kinematicNode = reference.PhysicalObject as Atoms.KinematicMachine.IKinematicNode;
			if (kinematicNode != null)
			{
				return kinematicNode.KinematicMachine;
			}

			return reference.PhysicalObject as Atoms.KinematicMachine.IKinematicMachine;
		}

		private static System.Collections.Generic.IEnumerable<Atoms.PhysicalObject.ITcpReference> GetReferencesFor(Atoms.Kinematic.IGeometricTcp tcp)
		{
			// Built into a list so that removing references in the caller's loop does not change
			// the sequence being iterated.
			return tcp.GetCustomers(typeof(Atoms.PhysicalObject.ITcpReference)).OfType<Atoms.PhysicalObject.ITcpReference>()
				.Where(t => t.Tcp == tcp).ToList();
		}

		private static System.Collections.Generic.IEnumerable<Atoms.PhysicalObject.IFrameReference> GetReferencesFor(Atoms.Kinematic.IGeometricFrame frame)
		{
			return frame.GetCustomers(typeof(Atoms.PhysicalObject.IFrameReference)).OfType<Atoms.PhysicalObject.IFrameReference>()
				.Where(f => f.GeometricFrame == frame).ToList();
		}
	}
}
