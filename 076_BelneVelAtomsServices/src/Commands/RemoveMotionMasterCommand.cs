/*
 * Dissolves a motion master/slave relation between two kinematic machines. DoExecute requires both
 * machines. It first runs RemoveLkBaseCommand to remove the slave's frame references to frames of
 * the master's default end node, then removes the master from the slave's MotionMasters. Next it
 * removes the slave's reference to the master's reference pin, and finally the master's references
 * to the slave's other TCPs. The helpers index GeometricStates[0] of each default end node, so
 * each machine needs at least one geometric state there.
 */
using System;
using System.Collections.Generic;

using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

using JetBrains.Annotations;

using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.ExtensionMethods;

namespace BelneVel.AtomsServices.Commands
{
	/// <summary>
	/// Command to remove a master - slave relation
	/// </summary>
	public class RemoveMotionMasterCommand : CommandBase, IRemoveMotionMasterCommand
	{
		/// <summary>
		/// This overload presets MotionSlave; MotionMaster must still be set before the command
		/// runs.
		/// </summary>
		public RemoveMotionMasterCommand(IObjectStore objectStore, IKinematicMachine kinematicMachine)
			: base(objectStore)
		{
			MotionSlave = kinematicMachine;
		}

		public RemoveMotionMasterCommand(IObjectStore objectStore)
			: base(objectStore)
		{
		}

		public override string CommandName
		{
			get { return "BelneVel.RemoveMotionMasterCommand"; }
		}

		public IKinematicMachine MotionMaster { get; set; }
		public IKinematicMachine MotionSlave { get; set; }

		public void Execute(IKinematicMachine motionMaster, IKinematicMachine motionSlave)
		{
			MotionMaster = motionMaster;
			MotionSlave = motionSlave;
			Execute();
		}

		protected override void DoExecute()
		{
			if (MotionSlave == null)
			{
				// The exception names the constructor argument that sets MotionSlave, not the
				// property itself.
				throw new ArgumentNullException("kinematicMachine", "Provide a valid IKinematicMachine reference.");
			}

			if (MotionMaster == null)
			{
				throw new InvalidOperationException("MotionMaster property was not set.");
			}

			new RemoveLkBaseCommand(ObjectStore)
			{
				MotionMaster = MotionMaster,
				MotionSlave = MotionSlave
			}.Execute();

			// Contains guards the removal, so a slave that no longer lists this master is left as
			// it is.
			IDomainObjectList<IKinematicMachine> masters = MotionSlave.MotionMasters;
			if (masters.Contains(MotionMaster))
			{
				masters.Remove(MotionMaster);
			}
			RemoveRefPins();
			RemoveCrossReferences();
		}

		/// <summary>
		/// Gets the reference pin.
		/// </summary>
		/// <param name="parentNode">Parent Node of the reference pin.</param>
		/// <returns>Reference pin</returns>
		private IGeometricTcp GetRefPin(IKinematicNode parentNode)
		{
			// A TCP counts as a reference pin only when its IsRefPin property exists and is true.
			// The first such TCP is returned, or null if there is none.
			foreach (IGeometricTcp tcp in parentNode.ToolsTcp)
			{
				if (tcp.ContainsProperty("IsRefPin") && tcp.GetPropertyValue<bool>("IsRefPin"))
				{
					return tcp;
				}
			}
			return null;
		}

		/// <summary>
		///   Removes all links to the slave.
		/// </summary>
		private void RemoveCrossReferences()
		{
			IGeometricState masterState = MotionMaster.GetDefaultEndnode().GeometricStates[0];
			foreach (IGeometricTcp tcp in MotionSlave.GetAllTcpsOfAllNodes())
			{
				// Unlike GetRefPin, this skips any slave TCP that has the IsRefPin property,
				// whatever its value.
				if (tcp.ContainsProperty("IsRefPin"))
				{
					continue;
				}

				foreach (IDomainObject reference in tcp.GetCustomers(typeof(ITcpReference)))
				{
					var tcpReference = reference as ITcpReference;
					if (tcpReference != null)
					{
						// Only references held by the master's first geometric state are removed;
						// references from other states to the same TCP stay.
						if (tcpReference.GeometricState == masterState)
						{
							tcpReference.GeometricState.TcpReferences.Remove(tcpReference);
						}
					}
				}
			}
		}

		/// <summary>
		///   Removes the reference pins of slave and master.
		/// </summary>
		private void RemoveRefPins()
		{
			IGeometricState slaveState = MotionSlave.GetDefaultEndnode().GeometricStates[0];
			IKinematicNode masterEndNode = MotionMaster.GetDefaultEndnode();
			IGeometricTcp refPinMaster = GetRefPin(masterEndNode);
			if (refPinMaster != null)
			{
				RemoveSlaveRefPinReference(slaveState, refPinMaster);
			}
		}

		/// <summary>
		///   Removes the slave reference pin reference on the master.
		/// </summary>
		/// <param name = "slaveGeometricState">Geometric state of the slave.</param>
		/// <param name = "refPinMaster">The reference pin of the master.</param>
		private void RemoveSlaveRefPinReference(IGeometricState slaveGeometricState, IGeometricTcp refPinMaster)
		{
			ITcpReference refPinMasterReference = null;
			foreach (ITcpReference tcpReference in slaveGeometricState.TcpReferences)
			{
				// Matching is by instance identity with the master's reference pin.
				if (!ReferenceEquals(tcpReference.Tcp, refPinMaster))
				{
					continue;
				}
				refPinMasterReference = tcpReference;
				break;
			}

			// The removal happens after the loop has ended, so TcpReferences is not changed while
			// it is being enumerated.
			if (refPinMasterReference != null)
			{
				slaveGeometricState.TcpReferences.Remove(refPinMasterReference);
			}
		}
	}
}
