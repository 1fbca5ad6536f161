using System.Collections.Generic;
using System.Linq;

using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;

using BelneVel.Atoms;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.ExtensionMethods;

namespace BelneVel.AtomsServices.Commands
{
	/// <summary>
	/// Removes the frame references that tie the slave's default end node to frames of the master's
	/// default end node. Both properties must be set before execution.
	/// </summary>
	public class RemoveLkBaseCommand : CommandBase
	{
		public RemoveLkBaseCommand(IObjectStore objectStore) : base(objectStore)
		{
		}

		public override string CommandName
		{
			get { return "BelneVel.RemoveLkBaseCommand"; }
		}

		public IKinematicMachine MotionMaster { get; set; }
		public IKinematicMachine MotionSlave { get; set; }


		protected override void DoExecute()
		{
			RemoveLkBase();
		}

		/// <summary>
		/// Finds all frame references linked to keep.
		/// </summary>
		/// <param name="slaveGeometricState">The geometric state of the slave.</param>
		/// <param name="masterEndNode">The endnode of the master.</param>
		private static IEnumerable<IFrameReference> FindSlaveReference(IGeometricState slaveGeometricState, IKinematicNode masterEndNode)
		{
			// Only frames owned by the master's default end node count as links; frames of other
			// master nodes stay untouched.
			IDomainObjectList<IGeometricFrame> geometricFrames = masterEndNode.GeometricFrames;
			// Materialized with ToList so the caller can remove objects without enumerating a live
			// query over the collection it changes.
			return slaveGeometricState.FrameReferences.Where(frameReference => geometricFrames.Contains(frameReference.GeometricFrame)).ToList();
		}
		
		/// <summary>
		/// Removes the keep.
		/// </summary>
		private void RemoveLkBase()
		{
			IKinematicNode masterEndNode = MotionMaster.GetDefaultEndnode();

			// Only the first geometric state of the slave's end node is searched; an end node with
			// no states throws here.
			IGeometricState slaveState = MotionSlave.GetDefaultEndnode().GeometricStates[0];
			IEnumerable<IFrameReference> toRemove = FindSlaveReference(slaveState, masterEndNode);

			foreach (IFrameReference item in toRemove)
			{
				// Only the frame reference found on the slave state is removed; other customers of
				// the matched frame stay.
				item.Remove();
			}
		}
	}
}
