using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.MadaConfiguration.WorkVisual.ViewModel.DriveConfiguration
{
    /// <summary>
    /// This class contains the coupling group id and the corresponding linear and decoupled drives
    /// </summary>
    public class CouplingGroupData
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CouplingGroupData"/> class from the groups' names.
        /// </summary>
        /// <param name="parent">The master coupling group, or <code>null</code>.</param>
        /// <param name="id">The coupling group id.</param>
        /// <param name="nodes">The nodes.</param>
        /// <param name="index">Index of the coupling drive.</param>
        public CouplingGroupData([CanBeNull] CouplingGroupData parent, [NotNull] string id, [NotNull] IEnumerable<IKinematicNode> nodes, int index)
            : this(parent, id, nodes as IList<IKinematicNode> ?? nodes?.ToList(), index)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CouplingGroupData"/> class.
        /// </summary>
        /// <param name="masterCouplingGroup">The master coupling group if this coupling group is a slave to another. <code>null</code> otherwise.</param>
        /// <param name="couplingGroupId">The coupling group id.</param>
        /// <param name="nodes">The nodes.</param>
        /// <param name="couplingDriveIndex">Index of the coupling drive.</param>
        /// <exception cref="System.ArgumentNullException">
        /// nodes
        /// or
        /// couplingGroupId
        /// </exception>
        public CouplingGroupData([CanBeNull] CouplingGroupData masterCouplingGroup, [NotNull] string couplingGroupId,
                                [NotNull] IList<IKinematicNode> nodes, int couplingDriveIndex)
        {
            if (couplingGroupId == null)
            {
                throw new ArgumentNullException("couplingGroupId");
            }
            if (nodes == null)
            {
                throw new ArgumentNullException("nodes");
            }

            MasterCouplingGroup = masterCouplingGroup;
            // Starts empty. Nothing in this class adds slave groups.
            SlaveCouplingGroups = new List<CouplingGroupData>(1);
            CouplingGroupId = couplingGroupId;
            Nodes = nodes;
            CouplingDriveIndex = couplingDriveIndex;
            // Drives is parallel to nodes: entry i belongs to node i.
            Drives = new List<IDrive>(nodes.Count);

            foreach (var node in nodes)
            {
                var drives = node.GetDrives().ToList();
                // A node with too few drives gets a null entry so the positions stay aligned with
                // Nodes. A negative index passes this check and makes the indexer throw.
                if (couplingDriveIndex < drives.Count)
                {
                    Drives.Add(drives[couplingDriveIndex]);
                }
                else
                {
                    Drives.Add(null);
                }
            }

            // Hash code is calculated with couplingId and indexof coupling drive and rootnodes hash codes
            var keyBuilder = new StringBuilder(couplingGroupId);
            keyBuilder.Append(";");
            keyBuilder.Append(couplingDriveIndex);
            foreach (var node in nodes)
            {
                keyBuilder.Append(';');
                keyBuilder.Append(node.GetHashCode());
            }
            Key = keyBuilder.ToString();
        }
        #endregion Constructors

        #region Public properties

        /// <summary>
        /// Null when this group is not a slave of another group.
        /// </summary>
        [CanBeNull]
        public CouplingGroupData MasterCouplingGroup { get; private set; }

        /// <summary>
        /// Gets the slave coupling groups.
        /// </summary>
        [NotNull]
        public IList<CouplingGroupData> SlaveCouplingGroups { get; private set; }

        /// <summary>
        /// Gets the coupling group id.
        /// </summary>
        /// <value>
        /// The coupling group id.
        /// </value>
        [NotNull]
        public string CouplingGroupId { get; private set; }

        /// <summary>
        /// Gets the nodes.
        /// </summary>
        /// <value>
        /// The nodes.
        /// </value>
        [NotNull]
        public IList<IKinematicNode> Nodes { get; private set; }

        /// <summary>
        /// Gets the drives.
        /// </summary>
        /// <value>
        /// The drives.
        /// </value>
        [NotNull]
        public IList<IDrive> Drives { get; private set; }

        /// <summary>
        /// Gets the index of the coupling drive.
        /// </summary>
        /// <value>
        /// The index of the coupling drive.
        /// </value>
        public int CouplingDriveIndex { get; private set; }

        /// <summary>
        /// Gets the key.
        /// </summary>
        /// <value>
        /// The key.
        /// </value>
        [NotNull]
        public string Key { get; private set; }

        #endregion Public properties

        #region Override Object

        /// <summary>
        /// Equality rests only on Key: the id, the drive index and the node hash codes. Master,
        /// slave groups and drives are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((CouplingGroupData)obj);
        }

        /// <summary>
        /// Derived from Key, the same value Equals compares, so equal groups hash equal.
        /// </summary>
        public override int GetHashCode()
        {
            if (Key == null)
            {
                return 0;
            }
            return Key.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("CouplingGroupId: {0}, CouplingDriveIndex: {1}, Nodes: {2}", CouplingGroupId, CouplingDriveIndex, Nodes.Count);
        }

        #endregion Override Object


        #region Private Members
        /// <summary>
        /// Expects a non-null argument. The override only calls it after the null and type checks.
        /// </summary>
        protected bool Equals(CouplingGroupData other)
        {
            return string.Equals(Key, other.Key);
        }

        #endregion Private Members
    }
}
