/*
 * Packs per-axis brake test flags into an integer bit mask and turns brake test settings into a
 * CRC32 checksum string. CalculateActivatedAxesValue walks the mapping in enumeration order and
 * leaves the bits of simulated axes cleared via AxisIsSimulated. It then folds the bits into an
 * int that CalculateBrakeTestChecksum can hash along with the enable flag and cycle time. The
 * injected parameters factory is the only state, and it serves the simulation check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.Misc;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.BrakeTestChecksum
{
    public class ChecksumCalculator : IChecksumCalculator
    {

        private readonly IParametersFactory parametersFactory;

        public ChecksumCalculator([NotNull] IParametersFactory parametersFactory)
        {
            if (parametersFactory == null) throw new ArgumentNullException(nameof(parametersFactory));
            this.parametersFactory = parametersFactory;
        }

        /// <summary>
        /// Hashes the flag as 1 or 0, then the axes value, then the cycle time; reordering these
        /// calls changes every checksum.
        /// </summary>
        public string CalculateBrakeTestChecksum(bool isBrakeTestActive, int axesActivatedValue, double brakeTestCycleTime)
        {
            var crc32 = new Crc32Builder();
            crc32.CalcCrc32(isBrakeTestActive ? 1 : 0);
            crc32.CalcCrc32(axesActivatedValue);
            crc32.CalcCrc32(Convert.ToDouble(brakeTestCycleTime));

            // X8 yields eight upper-case hex digits, zero-padded: a CRC of 0x1A2B prints as
            // 00001A2B.
            return crc32.ActualCrc32.ToString("X8");
        }

        public int CalculateActivatedAxesValue(IDictionary<IKinematicNode, bool> brakeTestActivatedMappings, IEnvironmentContext environmentContext)
        {
            // Bit i belongs to the i-th entry in the dictionary's enumeration order, so the mask
            // depends on that order.
            var bitArray = new BitArray(brakeTestActivatedMappings.Count);
            for (int i = 0; i < brakeTestActivatedMappings.Count; i++)
            {
                var kinematicNode = brakeTestActivatedMappings.ElementAt(i).Key;
                var brakeTestActivated = brakeTestActivatedMappings.ElementAt(i).Value;

                // Simulated axes keep a false bit, whatever their flag says.
                if (AxisIsSimulated(kinematicNode, environmentContext))
                    continue;

                bitArray[i] = brakeTestActivated;
            }
            return CalculateActivatedAxesValue(bitArray);
        }

        public bool AxisIsSimulated(IKinematicNode kinematicNode, IEnvironmentContext environmentContext)
        {
            // With no master drive there are no drive parameters to read, so the axis counts as
            // simulated.
            if (kinematicNode.MasterDrive == null)
                return true;

            var kinParams = parametersFactory.GetParameters<IKinematicNodeParametersKrc>(kinematicNode, environmentContext);

            // An interpolator set to anything but KRC also counts as simulated.
            if (kinParams.Interpolator.Exists && kinParams.Interpolator.Value != "KRC")
                return true;

            var driveParameters = parametersFactory.GetParameters<IDriveParameters>(kinematicNode.MasterDrive, environmentContext);
            return driveParameters.MotionDriverSimulation.Value == DriveSimulationMode.Simulated;
        }

        private static int CalculateActivatedAxesValue(BitArray bitArray)
        {
            var value = 0;
            for (int i = 0; i < bitArray.Count; i++)
            {
                if (bitArray[i] == true)
                {
                    // Example: bits 0 and 2 set give 1 + 4 = 5; bit 31 maps to the sign bit, as
                    // in BrakeTestConfigurator.
                    value |= 1 << i;
                }
            }
            return value;
        }

    }
}
