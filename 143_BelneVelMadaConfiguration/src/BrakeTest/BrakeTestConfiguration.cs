/*
 * Holds brake test settings: an enable flag, a cycle time in a bounded range, per-axis activation
 * flags and an integer axis mask.
 */
using BelneVel.Atoms.KinematicMachine;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BelneVel.MadaConfiguration.BrakeTest
{
    public class BrakeTestConfiguration
    {
        public int ActivatedAxesBitMask { get; set; }

        public IReadOnlyDictionary<IKinematicNode, bool> AxesBrakeTestActivated { get; set; }

        public double BrakeTestCycleTime { get; set; }

        public bool BrakeTestEnabled { get; set; }

        public const int TestCycleTimeMaxDecimalPlaces = 2;

        /// <summary>
        /// The properties themselves do not check these bounds or the decimal place limit.
        /// </summary>
        public const double MinTestCycleTime = 0.01;
        public const double MaxTestCycleTime = 1000;


    }
}
