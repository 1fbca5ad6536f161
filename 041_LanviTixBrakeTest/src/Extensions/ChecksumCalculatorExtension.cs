/*
 * Builds brake test checksums from the axis activation flags, the force-activation flag and the
 * cycle time. Both methods gather every kinematic node from all machine adapters into a
 * node-to-flag map and let the calculator turn that map into an activated-axes value. They then
 * combine that value with the two scalar settings. One method uses the Active values and the other
 * the Current values, so the settings in force and those being edited yield separate checksums.
 */
using System.Linq;
using System.Collections.Generic;
using LanviTix.BrakeTest.Interfaces;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.BrakeTestChecksum;
using BelneVel.MadaConfiguration.Interfaces;

namespace LanviTix.BrakeTest.Extensions
{
    public static class ChecksumCalculatorExtension
	{
        public static string CalculateActiveBrakeTestChecksum(this IChecksumCalculator checksumCalculator,
            IEnumerable<IKinematicMachineAdapter> kinematicMachineAdapters,
            IBrakeTestProperty<bool> isBrakeTestActive,
            IBrakeTestProperty<double> testCycleTime,
            IEnvironmentContext environmentContext)
        {
            // ToDictionary throws if the same kinematic node appears under two adapters; an empty
            // adapter list gives an empty map.
            var kinematicNodesActivatedState = kinematicMachineAdapters.SelectMany(kinematicMachineAdapter => kinematicMachineAdapter.KinematicNodeAdapters).
                ToDictionary(kinematicNodeAdapter => kinematicNodeAdapter.KinematicNode,
                    kinematicNodeAdapter => kinematicNodeAdapter.IsBrakeTestEnabled.Active);

            var activatedAxesValue = checksumCalculator.CalculateActivatedAxesValue(kinematicNodesActivatedState, environmentContext);

            return checksumCalculator.CalculateBrakeTestChecksum(isBrakeTestActive.Active,
                activatedAxesValue,
                testCycleTime.Active);
        }

        public static string CalculateCurrentBrakeTestChecksum(this IChecksumCalculator checksumCalculator,
            IEnumerable<IKinematicMachineAdapter> kinematicMachineAdapters,
            IBrakeTestProperty<bool> isBrakeTestActive,
            IBrakeTestProperty<double> testCycleTime,
            IEnvironmentContext environmentContext)
        {
            // Mirrors the active variant but reads Current everywhere, including the flags and the
            // cycle time.
            var kinematicNodesCurrentState = kinematicMachineAdapters.SelectMany(kinematicMachineAdapter => kinematicMachineAdapter.KinematicNodeAdapters).
                ToDictionary(kinematicNodeAdapter => kinematicNodeAdapter.KinematicNode,
                    kinematicNodeAdapter => kinematicNodeAdapter.IsBrakeTestEnabled.Current);

            var activatedAxesValue = checksumCalculator.CalculateActivatedAxesValue(kinematicNodesCurrentState, environmentContext);

            return checksumCalculator.CalculateBrakeTestChecksum(isBrakeTestActive.Current,
                activatedAxesValue,
                testCycleTime.Current);
        }
	}
}
