/*
 * Checks whether the drives of a controller can absorb their braking energy, and stops generation
 * with a MADA config exception when they cannot. The verification object decides sufficiency and
 * hands back the drive/motor energy pairs that matter. Their node identifiers, machine names and
 * the two energy values are then joined into four comma-separated lists. These lists are passed as
 * arguments of the "BrakeEnergyInsufficient" exception.
 */
using System.Collections.Generic;
using System.Text;
using BelneVel.MadaConfiguration.Exceptions;

namespace BelneVel.MadaConfiguration.FileGenerators
{
	public class BrakeEnergySufficiency
	{
		private readonly IMadaControllerVerification madaControllerVerification;

		public BrakeEnergySufficiency(IMadaControllerVerification madaControllerVerification)
		{
			this.madaControllerVerification = madaControllerVerification;
		}

		public void Validate()
		{
			IList<IDriveMotorEnergyPair> energyPairs;
			// The pairs are only read when the check fails; on success energyPairs is ignored.
			if (!this.madaControllerVerification.IsBrakeEnergySufficient(out energyPairs))
			{
				string messageBuilder = string.Format("The brake energy not sufficient in controller {0}", this.madaControllerVerification.Controller.DisplayName);
				int count = energyPairs.Count;
				var nodeIdentifiers = new StringBuilder(count);
				var kinematicMachineDisplayNames = new StringBuilder(count);
				var maximumDriveEnergies = new StringBuilder(count);
				var maximumBrakeMotorEnergies = new StringBuilder(count);
				// Each pair adds one entry to all four builders, so position n in every list
				// refers to the same pair.
				foreach(var driveMotorEnergyPair in energyPairs)
				{
					nodeIdentifiers.Append(driveMotorEnergyPair.KinematicNode.GetIdentifier());
					nodeIdentifiers.Append(", ");
					kinematicMachineDisplayNames.Append(driveMotorEnergyPair.KinematicNode.KinematicMachine.DisplayName);
					kinematicMachineDisplayNames.Append(", ");
					maximumDriveEnergies.Append(driveMotorEnergyPair.MaximumDriveEnergy);
					maximumDriveEnergies.Append(", ");
					maximumBrakeMotorEnergies.Append(driveMotorEnergyPair.MaximumBrakeMotorEnergy);
					maximumBrakeMotorEnergies.Append(", ");
				}
				// Cut the trailing ", " left by the loop, e.g. "A1, A2, " becomes "A1, A2".
				nodeIdentifiers.Remove(nodeIdentifiers.Length - 2, 2);
				kinematicMachineDisplayNames.Remove(kinematicMachineDisplayNames.Length - 2, 2);
				maximumDriveEnergies.Remove(maximumDriveEnergies.Length - 2, 2);
				maximumBrakeMotorEnergies.Remove(maximumBrakeMotorEnergies.Length - 2, 2);
				throw ExceptionHelper.GetMadaConfigException(messageBuilder, "BrakeEnergyInsufficient", nodeIdentifiers.ToString(),
					kinematicMachineDisplayNames.ToString(), maximumDriveEnergies.ToString(), maximumBrakeMotorEnergies.ToString());
			}
		}
	}
}
