/*
 * Conflict detector that checks each group against the connection limit stored for its
 * ResourceListName. Every group that falls outside its IO area is marked as an error and reported
 * as a conflict item of its own, carrying that limit.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.PartialProjectHandler.IoOffset.Enums;
using BelneVel.PartialProjectHandler.IoOffset.KrcGroup;

namespace BelneVel.PartialProjectHandler.IoOffset.ConflictItem.ConflictHandler
{
    public class DetectErrorsForKrcGroups : IConflictHandler
    {
        private readonly IEnumerable<IKrcGroup> groups;
        private readonly Dictionary<PredefinedResourceList, int> maxCountConnections;

        public DetectErrorsForKrcGroups(IEnumerable<IKrcGroup> groups,
            Dictionary<PredefinedResourceList, int> maxCountConnections)
        {
            this.groups = groups;
            this.maxCountConnections = maxCountConnections;
        }

        public IList<IConflictItem> DetectConflictItems()
        {
            IList<IConflictItem> errorGroups = new List<IConflictItem>();
            (((groups as IKrcGroup[]) ?? groups.ToArray())).ForEach(
                x =>
                {
                    // maxCountConnections must contain every group's ResourceListName; a missing
                    // key throws KeyNotFoundException.
                    if (!x.IsKrcGroupsInIoArea(maxCountConnections[x.ResourceListName]))
                    {
                        // Only failing groups are changed here; passing groups keep whatever
                        // ErrorLevel they already had.
                        x.ErrorLevel = ErrorLevel.Error;
                        errorGroups.Add(new ConflictItemVm(new List<IKrcGroup> { x },
                            maxCountConnections[x.ResourceListName]));
                    }
                });
            return errorGroups;
        }
    }
}
