/*
 * Supplies a fixed environment context for catalog conversion. EnvironmentInfo is always MadaTree,
 * while KrcType, KinematicType and KrcVersion are always null, because these get-only properties
 * are assigned only in the constructor.
 */
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;
using System;

namespace BelneVel.MadaConfiguration.MachinesCatalog.Convert.MachineToKinematicMachine.Atomizers
{
    internal class ProtoEnvironmentContext : IEnvironmentContext
    {
        public ProtoEnvironmentContext()
        {
            EnvironmentInfo = EnvironmentInfo.MadaTree;
            KrcType = null;
            KinematicType = null;
            KrcVersion = null;
        }

        public string KrcType { get; }

        public string KinematicType { get; }

        public Version KrcVersion { get; }

        public EnvironmentInfo EnvironmentInfo { get; }
    }
}
