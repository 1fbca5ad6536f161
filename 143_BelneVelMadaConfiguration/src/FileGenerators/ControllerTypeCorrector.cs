/*
 * Downgrades a requested MODEL controller type to STANDARD for robots whose A1 master drive
 * carries no model parameters, and logs the change. Non-robots, null machines and any type other
 * than MODEL are left untouched. The logger is created lazily and can be replaced through its
 * setter.
 */
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfiguration.Parameters;

namespace BelneVel.MadaConfiguration.FileGenerators
{
	public class ControllerTypeCorrector : IControllerTypeCorrector
	{
		private const string MainNodeIdentifier = "A1";
		private IOutputWindow logger;

		public void Correct(IKinematicMachine kinematicMachine, ref ControlParameterEnumKrc controllerType)
		{
			if(kinematicMachine == null)
			{
				return;
			}

			if(!kinematicMachine.IsRobot)
			{
				return;
			}

			// The type is changed only when it is MODEL and both model parameter nodes are absent;
			// a STANDARD request is never raised to MODEL.
			if(!this.ContainsModelParameters(kinematicMachine) && controllerType == ControlParameterEnumKrc.MODEL)
			{
				var oldControlParameter = controllerType;
				controllerType = ControlParameterEnumKrc.STANDARD;
				this.Logger.Info("Setting controller type from {0} to {1}, because no model parameters were found on {2}'s master drive of machine {3}.",
					oldControlParameter, controllerType, MainNodeIdentifier, kinematicMachine.DisplayName);
			}
		}

		public IOutputWindow Logger
		{
			get
			{
				return this.logger ?? (this.logger = OutputWindow.GetInstance("BelneVel.MadaConfiguration"));
			}
			set
			{
				this.logger = value;
			}
		}

		/// <summary>
		/// Either property node alone counts as model parameters. First throws
		/// InvalidOperationException if the robot has no node identified as "A1".
		/// </summary>
		public bool ContainsModelParameters(IKinematicMachine robot)
		{
			var node = robot.KinematicNodes.First(n => n.GetIdentifier() == MainNodeIdentifier);

			if(node.MasterDrive.PropertiesRoot.ContainsNode("Mada/Krc/GlobalControlParameters/ControlMode"))
			{
				return true;
			}

			if(node.MasterDrive.PropertiesRoot.ContainsNode("Mada/Krc/GlobalControlParameters/MECHPARAM0070"))
			{
				return true;
			}

			return false;
		}
	}
}
