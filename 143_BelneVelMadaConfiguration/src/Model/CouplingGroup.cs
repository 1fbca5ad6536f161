/*
 * Groups coupled kinematic nodes and, during construction, regroups their drives by position, so
 * the i-th drive of every node forms the i-th CouplingDrives entry. All nodes must report the same
 * number of drives; otherwise construction fails with InvalidOperationException.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.MadaConfiguration.Model
{
    public class CouplingGroup
    {
        public CouplingGroup(string groupId, IEnumerable<IKinematicNode> nodes)
        {
            GroupId = groupId;
            Nodes = nodes;

            // Must run after GroupId and Nodes are assigned, because it reads Nodes and hands this
            // instance to each CouplingDrives.
            InitializeMasterAndSlaveDriveGroups();
        }

        public IList<CouplingDrives> Drives { get; private set; }

        public string GroupId { get; private set; }

        public IEnumerable<IKinematicNode> Nodes { get; private set; }

        public override string ToString()
        {
            return string.Format("GroupId: {0}, Nodes: {1}, Drives: {2}", GroupId, Nodes.Count(), Drives.Count);
        }

        private void InitializeMasterAndSlaveDriveGroups()
        {
            var nodeDriveLookup = new Dictionary<IKinematicNode, IList<IDrive>>();

            foreach (var node in Nodes)
            {
                // A node listed twice makes Dictionary.Add throw ArgumentException.
                nodeDriveLookup.Add(node, node.GetDrives().ToList());
            }

            int? numberOfSlaveDrives = null;
            foreach (IList<IDrive> driveList in nodeDriveLookup.Values)
            {
                if (!numberOfSlaveDrives.HasValue)
                {
                    numberOfSlaveDrives = driveList.Count;
                }
                else
                {
                    if (numberOfSlaveDrives.Value != driveList.Count)
                    {
                        throw new System.InvalidOperationException("Nodes with different count of slave drives could not be in the same coupling group!");
                    }
                }
            }

            // Nodes was empty, so Drives is left null rather than set to an empty list. Nodes that
            // all have zero drives instead produce an empty list.
            if (!numberOfSlaveDrives.HasValue)
            {
                return;
            }

            Drives = new List<CouplingDrives>(numberOfSlaveDrives.Value);
            // Example: nodes A with drives a0, a1 and B with b0, b1 give Drives[0] holding a0 and
            // b0, and Drives[1] holding a1 and b1.
            for (int i = 0; i < numberOfSlaveDrives.Value; i++)
            {
                List<IDrive> driveGroupAtIndex = nodeDriveLookup.Values.Select(driveList => driveList[i]).ToList();
                Drives.Add(new CouplingDrives(this, i, driveGroupAtIndex));
            }
        }
    }
}
