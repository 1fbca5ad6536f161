/*
 * Attaches a robot kinematic machine to a robot-root machine. It points the robot's first
 * geometric state at a frame on the root's last kinematic node and uses zero offset. Callers set
 * Roboter and RobRoot and run the command, or pass both to Execute(roboter, robRoot).
 */
using System;
using System.Linq;
using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.AtomsServices.Commands
{
	public class AddRobRootCommand : CommandBase, IAddRobRootCommand
	{
		public AddRobRootCommand(IObjectStore objectStore)
			: base(objectStore)
		{
		}

		public override string CommandName
		{
			get
			{
				return "BelneVel.AddRobRootCommand";
			}
		}

		public IKinematicMachine Roboter { get; set; }

		public IKinematicMachine RobRoot { get; set; }

		public void Execute(IKinematicMachine roboter, IKinematicMachine robRoot)
		{
			// Stores both arguments in the properties that DoExecute reads, then calls the base
			// Execute.
			Roboter = roboter; 
			RobRoot = robRoot;
			Execute();
		}

		protected override void DoExecute()
		{
			if (Roboter == null)
			{
				throw new ArgumentException("Roboter not set.");
			}

			if (RobRoot == null)
			{
				throw new ArgumentException("Robroot not set.");
			}

			if (!Roboter.IsRobot)
			{
				throw new ArgumentException("Kinematic not a robot.");
			}

			var geometricState = Roboter.GeometricStates[0];
			// Takes the first frame reference of the first geometric state on the root's last
			// kinematic node. Zeroing Offset places the robot exactly on that frame.
			geometricState.ParentFrame = RobRoot.KinematicNodes.Last().GeometricStates[0].FrameReferences[0];
			geometricState.Offset = Frame.Zero;
		}
	}
}
