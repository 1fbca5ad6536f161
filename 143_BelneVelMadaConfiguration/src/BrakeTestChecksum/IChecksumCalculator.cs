using System.Collections.Generic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.BrakeTestChecksum
{
    /// <summary>
    /// Computes the activated axes mask and the brake test checksum. Simulated axes are handled
    /// separately.
    /// </summary>
    public interface IChecksumCalculator
    {
        /// <summary>
        /// Computes the activated axes bit mask from the brake test activation of each axis.
        /// Cyclic brake tests of the robot axes are only carried out if the active axes can simultaneously move safely.
        /// Example: if one axis is deactivated while the other five axes are active, the result is 0b111110;
        /// </summary>
        /// <returns>The calculated activated axes bitmask.</returns>
        int CalculateActivatedAxesValue(
            IDictionary<IKinematicNode, bool> brakeTestActivatedMappings, IEnvironmentContext environmentContext);

        /// <summary>
        /// Computes the BrakeTestChecksum based on BrakeTestCycleTime, BrakeTestActive and ActivatedAxesBitMask.
        /// </summary>
        /// <param name="isBrakeTestActive">Flag whether the periodic brake test is active or not.</param>
        /// <param name="axesActivatedValue">The value (bit mask) for which axes the braketeset is activated.</param>
        /// <param name="brakeTestCycleTime">The cycle of the brake test itself.</param>
        /// <returns>The computed checksum in HEX format.</returns>
        string CalculateBrakeTestChecksum(
            bool isBrakeTestActive, int axesActivatedValue, double brakeTestCycleTime);

        /// <summary>
        /// Reports whether the given axis is simulated in the given environment.
        /// </summary>
        bool AxisIsSimulated(IKinematicNode kinematicNode, IEnvironmentContext environmentContext);
    }
}
