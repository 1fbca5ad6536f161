/*
 * Splits editable KRC entries into KRC groups, links each entry to the group it lands in and hands
 * every group the validate callback for later index edits.
 */
namespace BelneVel.PartialProjectHandler.IoOffset.KrcGroup
{
    using System;
    using System.Collections.Generic;
    using CoreUtil.ExtensionMethods;
    using Atoms.Device;

    using System.Linq;

    using CoreUtil.Windows;

    using Enums;

    public static class KrcGroupHandler
    {
        public static IEnumerable<IKrcGroup> GroupKrcSignalsToGroups(IEnumerable<IEditableIndex> signals, Action validateAction)
        {
            List<IKrcGroup> krcGroups = new List<IKrcGroup>();
            // Sorting first keeps each group's entries in ascending KRC index order, since GroupBy
            // keeps source order; the key joins device, resource list and provider system, and
            // entries without a connected signal share a null provider name.
            signals.OrderBy(x => x.ResourceListName)
                .ThenBy(x => x.KrcIndex)
                .GroupBy(
                    x => new { x.DeviceNameForUi, x.ResourceListName, x.ConnectedSignal?.SignalProviderSystemName }, 
                    (key, @group) => new { Result = @group.ToList() })
                .ToList()
                .ForEach(group =>
                {
                    PredefinedResourceList resourceListName;
                    // A group whose resource list name does not parse as PredefinedResourceList
                    // gets no view model and is left out of the result.
                    if (group.Result.Any()
                        && Enum.TryParse(group.Result[0].ResourceListName, out resourceListName))
                    {
                        KrcGroupVm krcGroupVm = new KrcGroupVm(group.Result, resourceListName, validateAction);
                        group.Result.ForEach(x =>
                        {
                            x.KrcGroup = krcGroupVm;
                        });
                        krcGroups.Add(krcGroupVm);
                    }
                });

            return krcGroups;
        }
    }
}
