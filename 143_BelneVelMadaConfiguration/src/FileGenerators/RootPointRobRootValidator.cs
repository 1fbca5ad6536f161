/*
 * Finds the RobRoot kinematic of a robot's controller and checks it against the robot. The
 * instance is bound to a robot (non-robots are rejected) and tests whether another machine's root
 * frame matches the robot's in its B and C components. The static helpers resolve per-machine
 * services through the machine's IMadaServicesFactory and the controller's MADA services. Each
 * lookup step throws ServiceNotFoundException when a service is missing instead of returning null.
 */
using System;
using Syritia.Components;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.ExtensionMethods.DotNet;
using BelneVel.MadaConfiguration.Interfaces;
namespace BelneVel.MadaConfiguration.FileGenerators
{
	public class RootPointRobRootValidator
	{
		public RootPointRobRootValidator([NotNull] IKinematicMachine kinematicMachine, [NotNull] IObjectStore objectStore)
		{
			if (kinematicMachine == null)
			{
				throw new ArgumentNullException("kinematicMachine");
			}
			if (objectStore == null)
			{
				throw new ArgumentNullException("objectStore");
			}
			if (!kinematicMachine.IsRobot)
			{
				throw new InvalidOperationException("Only kinematic machines of type robot are supported");
			}
			Robot = kinematicMachine;
			ObjectStore = objectStore;
		}

		internal IObjectStore ObjectStore
		{
			get;
			private set;
		}

		internal IKinematicMachine Robot
		{
			get;
			private set;
		}

		public static IKinematicMachine GetRobRootKinematic([NotNull] IKinematicMachine kinematicMachine)
		{
			if (kinematicMachine == null)
			{
				throw new ArgumentNullException("kinematicMachine");
			}
			if (!kinematicMachine.IsRobot)
			{
				throw new InvalidOperationException("Only kinematic machines of type robot can have a RobRoot kinematic");
			}
			// Candidates are scanned in the controller's order and the first RobRoot kinematic
			// wins. Null is returned when the controller has none, including when the robot itself
			// is the only machine.
			foreach (IKinematicMachine candidate in kinematicMachine.Controller.GetKinematicMachines())
			{
				IKinematicMachineServices candidateServices = RootPointRobRootValidator.GetKinematicMachineServices(candidate);
				if (candidateServices != null && candidateServices.IsRobRootKinematic())
				{
					return candidate;
				}
			}
			return null;
		}

		public static bool IsLinearUnit(IKinematicMachine kinematicMachine)
		{
			return RootPointRobRootValidator.GetMadaServices(kinematicMachine).IsLinearUnit(kinematicMachine);
		}

		/// <summary>
		/// Only B and C of the two root frames are compared with epsilon equality; the other frame
		/// components may differ. The argument must itself be a RobRoot kinematic, otherwise
		/// InvalidOperationException is thrown.
		/// </summary>
		public bool IsPlausible(IKinematicMachine robRoot)
		{
			IKinematicMachineServices robotServices = RootPointRobRootValidator.GetKinematicMachineServices(Robot);
			IKinematicMachineServices robRootServices = RootPointRobRootValidator.GetKinematicMachineServices(robRoot);
			if (!robRootServices.IsRobRootKinematic())
			{
				throw new InvalidOperationException("The provided machine is not a valid RobRoot kinematic");
			}
			Frame robotFrame = robotServices.GetRootFrame();
			Frame robRootFrame = robRootServices.GetRootFrame();
			return robotFrame.B.EqualsEpsilon(robRootFrame.B) && robotFrame.C.EqualsEpsilon(robRootFrame.C);
		}

		private static IKinematicMachineServices GetKinematicMachineServices(IKinematicMachine kinematicMachine)
		{
			IKinematicMachineServices kinematicMachineServices = RootPointRobRootValidator.GetMadaServices(kinematicMachine).GetKinematicMachineServices(kinematicMachine);
			if (kinematicMachineServices == null)
			{
				throw new ServiceNotFoundException("IKinematicMachineServices", "BelneVel.MadaConfiguration");
			}
			return kinematicMachineServices;
		}

		/// <summary>
		/// The services are resolved for the machine's controller, so all machines on one
		/// controller share the same IMadaServices lookup.
		/// </summary>
		private static IMadaServices GetMadaServices(IKinematicMachine kinematicMachine)
		{
			IMadaServicesFactory service = kinematicMachine.GetService<IMadaServicesFactory>();
			if (service == null)
			{
				throw new ServiceNotFoundException("IMadaServicesFactory", "BelneVel.MadaConfiguration");
			}
			IMadaServices madaServices = service.GetMadaServices(kinematicMachine.Controller);
			if (madaServices == null)
			{
				throw new ServiceNotFoundException("IMadaServices", "BelneVel.MadaConfiguration");
			}
			return madaServices;
		}
	}
}
