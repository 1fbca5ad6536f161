/*
 * Resolves a MechType through the machine data services. Robots map to ROBOT. Other machines and
 * multi-trafo end nodes take their ExKinType name, parsed by name into MechType. Any exception
 * while reading the ExKinType yields NONE.
 */
using System;

using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;

namespace BelneVel.ToolBaseManagement.FileHandling.IntermediateModel
{
	public class MachineTypeResolver : IMachineTypeResolver
	{
		#region Fields

		private readonly IMadaServices madaServices;

		#endregion

		#region Constructors and Destructors

		public MachineTypeResolver(IMadaServices madaServices)
		{
			this.madaServices = madaServices;
		}

		#endregion

		#region Public Methods and Operators

		public MechType GetMechType(IKinematicMachine machine)
		{
			IKinematicMachineServices kinematicMachineServices = this.madaServices.GetKinematicMachineServices(machine);
			if (machine.IsRobot)
			{
				return MechType.ROBOT;
			}

			// Enum.Parse sits outside the try, so an ExKinType name that has no MechType member of
			// the same name throws ArgumentException.
			return (MechType)Enum.Parse(typeof(MechType), GetMechType(kinematicMachineServices));
		}

		public MechType GetMechType(IKinematicNode endNode)
		{
			IKinematicMachine machine = endNode.KinematicMachine;

			// Only multi-trafo machines are resolved per end node; any other node takes its
			// machine's type.
			if (!machine.IsMultiTrafoKinematic())
			{
				return this.GetMechType(machine);
			}

			IKinematicMachineServices kinematicMachineServices = this.madaServices.GetKinematicMachineServices(machine);
			return (MechType)Enum.Parse(typeof(MechType), GetMechType(kinematicMachineServices, endNode));
		}

		#endregion

		#region Methods

		private static string GetMechType(IKinematicMachineServices kinematicMachineServices)
		{
			try
			{
				ExKinType exKinType = kinematicMachineServices.GetExKinType();
				return exKinType.ToString();
			}
			catch (Exception)
			{
				return MechType.NONE.ToString();
			}
		}

		private static string GetMechType(IKinematicMachineServices kinematicMachineServices,
			// ReSharper disable once SuggestBaseTypeForParameter
			IKinematicNode endNode)
		{
			try
			{
				ExKinType exKinType = kinematicMachineServices.GetExKinType(endNode);
				return exKinType.ToString();
			}
			catch (Exception)
			{
				return MechType.NONE.ToString();
			}
		}

		#endregion
	}
}
