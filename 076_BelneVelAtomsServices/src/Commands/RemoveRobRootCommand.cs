/*
 * Detaches a robot kinematic machine from its parent frame, undoing the link set by
 * AddRobRootCommand.
 */
using System;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.AtomsServices.Commands
{
	public class RemoveRobRootCommand : CommandBase, IRemoveRobRootCommand
	{
		public RemoveRobRootCommand(IObjectStore objectStore)
			: base(objectStore)
		{
		}

		public override string CommandName
		{
			get
			{
				return "BelneVel.RemoveRobRootCommand";
			}
		}

		public IKinematicMachine Roboter { get; set; }

		public void Execute(IKinematicMachine roboter)
		{
			// Stores the robot for DoExecute, then calls the base Execute.
			Roboter = roboter;
			Execute();
		}

		protected override void DoExecute()
		{
			if (Roboter == null)
			{
				throw new ArgumentException("Roboter not set.");
			}

			if (!Roboter.IsRobot)
			{
				throw new ArgumentException("Kinematic not a robot.");
			}

			// Only the first geometric state changes. Clearing ParentFrame and zeroing Offset
			// leave the robot unparented with no leftover offset.
			var geometricState = Roboter.GeometricStates[0];
			geometricState.ParentFrame = null;
			geometricState.Offset = Frame.Zero;
		}
	}
}
