/*
 * Holds one slice of a coupling group: the drives that sit at the same slave position across the
 * group's nodes, along with that position and the owning group.
 */
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using JetBrains.Annotations;
using System.Collections.Generic;

namespace BelneVel.MadaConfiguration.Model
{
    public class CouplingDrives
    {
        /// <summary>
        /// A null group or drive list throws ArgumentNullException. slaveIndex is stored as given,
        /// and the list reference is kept rather than copied here.
        /// </summary>
        public CouplingDrives([NotNull] CouplingGroup couplingGroup, int slaveIndex, [NotNull] IList<IDrive> drives)
        {
            if (couplingGroup == null)
            {
                throw new System.ArgumentNullException(nameof(couplingGroup));
            }

            if (drives == null)
            {
                throw new System.ArgumentNullException(nameof(drives));
            }
            CouplingGroup = couplingGroup;
            SlaveIndex = slaveIndex;
            Drives = drives;
        }

        public CouplingGroup CouplingGroup { get; private set; }

        public IList<IDrive> Drives { get; private set; }

        public int SlaveIndex { get; private set; }

        public override string ToString()
        {
            return string.Format("SlaveIndex: {0}, Drives: {1}", SlaveIndex, Drives.Count);
        }
    }
}
