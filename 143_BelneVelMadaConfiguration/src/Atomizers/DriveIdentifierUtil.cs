/*
 * Chooses the name under which a drive is identified. Nodes that can be decoupled get a numbered
 * coupling group name; other nodes get their identifier or a pattern filled with the drive id,
 * depending on configuration. Group numbers are kept in the instance, so the same
 * DriveIdentifierUtil must be reused to keep names stable across calls.
 */
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Configuration;

namespace BelneVel.MadaConfiguration.Atomizers
{
    using System.Collections.Generic;

    public class DriveIdentifierUtil
    {
        private Dictionary<string, int> couplingGroups;

        public string GetDriveIdentifier(int driveId, IKinematicNode kinematicNode)
        {
            string couplingGroupName;
            // The coupling group check takes precedence over both configuration options.
            if (this.IsCouplingGroupNode(kinematicNode, out couplingGroupName))
            {
                return couplingGroupName;
            }

            if (MadaComponentConfiguration.UseAxisNamePattern)
            {
                return kinematicNode.GetIdentifier();
            }
            return string.Format(MadaComponentConfiguration.AxisFileNamePattern, driveId);
        }

        private bool IsCouplingGroupNode(IKinematicNode kinematicNode, out string couplingGroupName)
        {
            bool result;

            if (!kinematicNode.DecouplingPossible)
            {
                couplingGroupName = null;
                result = false;
            }
            else
            { 
                string cGId = kinematicNode.CouplingGroupId;
                // The dictionary is created lazily, and the first group seen is seeded with number
                // 1, so it takes the ContainsKey branch below.
                if (this.couplingGroups == null)
                {
                    this.couplingGroups = new Dictionary<string, int>();
                    this.couplingGroups[cGId] = 1;
                }

                // A configured pattern without a {0} placeholder is replaced by Cg{0}.
                string cGPattern = MadaComponentConfiguration.CouplingGroupNamePattern.Contains("{0}")
                                ? MadaComponentConfiguration.CouplingGroupNamePattern
                                : "Cg{0}";
                if (this.couplingGroups.ContainsKey(cGId))
                {
                    couplingGroupName = string.Format(cGPattern, this.couplingGroups[cGId]);
                    result = true;
                }
                else
                {
                    // A new group gets the count of known groups plus one, so ids A, B, A yield
                    // Cg1, Cg2, Cg1 with the default pattern.
                    int count = this.couplingGroups.Values.Count + 1;
                    this.couplingGroups[cGId] = count;
                    couplingGroupName = string.Format(cGPattern, count);
                    result = true;
                }
            }
            return result;
        }
    }
}
