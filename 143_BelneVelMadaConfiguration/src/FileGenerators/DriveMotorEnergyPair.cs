/*
 * Pairs one kinematic node's master drive with the brake energy its motor can take. Both energies
 * are computed once in the constructor and stored. The drive's maximum comes from its KRC drive
 * parameters. The motor side comes from the brake data of the motor file for the first available
 * motor expression at the machine's intermediate circuit voltage. Validate then compares the two
 * with a 5% allowance in the motor's favour.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.ExtensionMethods.DotNet;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.FileGenerators
{
	public class DriveMotorEnergyPair : IDriveMotorEnergyPair
	{
		private const double ErrorTolerance = 0.05;

		private readonly IMadaServices madaServices;
		private readonly Func<string, IMotorFileContent> motorFileProducer;

		public DriveMotorEnergyPair([NotNull] IMadaServices madaServices, [NotNull] IKinematicNode kinematicNode,
			[NotNull] Func<string, IMotorFileContent> motorFileProducer)
		{
			if(madaServices == null)
			{
				throw new ArgumentNullException("madaServices");
			}
			if(kinematicNode == null)
			{
				throw new ArgumentNullException("kinematicNode");
			}
			if(kinematicNode.MasterDrive == null)
			{
				throw new ArgumentException("kinematicNode.MasterDrive");
			}
			if(motorFileProducer == null)
			{
				throw new ArgumentNullException("motorFileProducer");
			}
			this.motorFileProducer = motorFileProducer;
			this.madaServices = madaServices;
			// KinematicNode must be set before the two energy getters run, since both read it.
			this.KinematicNode = kinematicNode;
			this.MaximumDriveEnergy = this.GetMaximumDriveEnergy();
			this.MaximumBrakeMotorEnergy = this.GetMaximumMotorBrakeMotorEnergy();
		}

		public IKinematicNode KinematicNode { get; private set; }
		public double MaximumDriveEnergy { get; private set; }
		public double MaximumBrakeMotorEnergy { get; private set; }

		[Pure]
		public bool Validate()
		{
			// Strict comparison against brake energy plus 5%: with brake 100 the limit is 105, so
			// drive 104 passes and drive 105 fails.
			var errorTolerance = this.MaximumBrakeMotorEnergy*ErrorTolerance;
			return (this.MaximumBrakeMotorEnergy + errorTolerance) > this.MaximumDriveEnergy;
		}

		private double GetMaximumDriveEnergy()
		{
			return this.madaServices
				.ParametersFactory.GetParameters<IDriveParametersKrc>(this.KinematicNode.MasterDrive,
					this.madaServices.EnvironmentContext)
				.MaximalEnergy.Value;
		}

		private double GetMaximumMotorBrakeMotorEnergy()
		{
			var intermediateCircuitVoltage = this.madaServices.GetIntermediateCircuitVoltage(this.KinematicNode.KinematicMachine);
			// Only the first available motor expression is used; First throws
			// InvalidOperationException if none is returned.
			var originalData = this.madaServices.GetAvailableMotorExpressions(this.KinematicNode.MasterDrive, intermediateCircuitVoltage)
				.First().OriginalData;
			return this.motorFileProducer.Invoke(originalData.Value).BrakeData.MaximalEnergy;
		}
	}
}
