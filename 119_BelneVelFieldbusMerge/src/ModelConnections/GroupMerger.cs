/*
 * Gathers, from the source project, the group membership of both signals of each added connection,
 * and later passes it to a target project in one call. AddConnection may be called many times
 * before MergeGroups. Signals that belong to a group contribute the group, the others are kept
 * individually, and MergeGroups hands both lists to AddGroupsWithCollision on the target.
 */
using System.Collections.Generic;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge.ModelConnections
{
    internal class GroupMerger<T> where T : ISignal
    {
        private readonly IProjectConnectionsInformation<T> sourceProjectConnectionsInformation;
        private readonly List<IGroup> groups;
        private readonly IList<T> notGroupedSignals;

        public GroupMerger(IProjectConnectionsInformation<T> sourceProjectConnectionsInformation)
        {
            this.sourceProjectConnectionsInformation = sourceProjectConnectionsInformation;
            this.groups = new List<IGroup>();
            this.notGroupedSignals = new List<T>();
        }

        public void AddConnection(IConnection <T> connection)
        {
            this.AddGroup(this.sourceProjectConnectionsInformation.GetGroupInfo(connection.Signal1));
            this.AddGroup(this.sourceProjectConnectionsInformation.GetGroupInfo(connection.Signal2));
        }

        public void MergeGroups(IProjectConnectionsInformation<T> targetConnectionConnectionInformationProvider)
        {
            targetConnectionConnectionInformationProvider.AddGroupsWithCollision(this.groups, this.notGroupedSignals);
        }

        /// <summary>
        /// A null info is ignored; no check is made for repeats, so a group shared by several
        /// signals is added once per signal.
        /// </summary>
        private void AddGroup(SignalGroupInfo<T> group)
        {
            if (group != null)
            {
                if (group.Group != null)
                {
                    this.groups.Add(group.Group);
                }
                else
                {
                    this.notGroupedSignals.Add(group.Signal);
                }
            }
        }
    }
}
