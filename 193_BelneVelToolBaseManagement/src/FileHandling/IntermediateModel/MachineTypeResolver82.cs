/*
 * Resolves a MechType from the kinematic type alone, without machine data services. N_ACHSER and
 * unknown kinds give NONE, robots give ROBOT, and an external mechanism is typed by its position
 * among the controller's non-robot machines. End nodes are resolved through their machine.
 */
using System.Linq;

using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServicesInterfaces.KinematicMachineServices;

namespace BelneVel.ToolBaseManagement.FileHandling.IntermediateModel
{
	public class MachineTypeResolver82 : IMachineTypeResolver
	{
		#region Public Methods and Operators

		public MechType GetMechType(IKinematicMachine machine)
		{
			MechType mechType;
			KinematicType typeOfKinematic = machine.GetTypeOfKinematic();
			switch (typeOfKinematic)
			{
				case KinematicType.N_ACHSER:
				{
					mechType = MechType.NONE;
					break;
				}

				case KinematicType.ROBOT:
				{
					mechType = MechType.ROBOT;
					break;
				}

				case KinematicType.EXTERNAL_MECH:
				{
					// This is a 1-based position among the active non-robot kinematic machines in
					// ActiveDevices order, N_ACHSER ones included. Example: for [robot, axis A,
					// axis B] and machine B, A raises index to 2 and B stops the loop, giving
					// EBSYS. Positions above 6 give NONE, and a machine missing from the list ends
					// at the count plus one.
					int index = 1;
					foreach (IKinematicMachine kinematicMachine in
						machine.Controller.ActiveDevices.OfType<IKinematicMachine>())
					{
						if (kinematicMachine == null || kinematicMachine.GetTypeOfKinematic() == KinematicType.ROBOT)
						{
							continue;
						}

						if (ReferenceEquals(kinematicMachine, machine))
						{
							break;
						}

						index++;
					}

					switch (index)
					{
						case 1:
						{
							mechType = MechType.EASYS;
							break;
						}

						case 2:
						{
							mechType = MechType.EBSYS;
							break;
						}

						case 3:
						{
							mechType = MechType.ECSYS;
							break;
						}

						case 4:
						{
							mechType = MechType.EDSYS;
							break;
						}

						case 5:
						{
							mechType = MechType.EESYS;
							break;
						}

						case 6:
						{
							mechType = MechType.EFSYS;
							break;
						}

						default:
						{
							mechType = MechType.NONE;
							break;
						}
					}

					break;
				}

				default:
				{
					mechType = MechType.NONE;
					break;
				}
			}

			return mechType;
		}

		public MechType GetMechType(IKinematicNode endNode)
		{
			return this.GetMechType(endNode.KinematicMachine);
		}

		#endregion
	}
}
