/*
 * Turns parsed DeviceNet modifications into a lazy sequence of difference records, with one
 * Modified record per parameter group. Groups under ConnectionConfiguration come first, then
 * top-level ParamGroup elements. Each group record takes the group label as its name, and its
 * children are built from the group's parameters whose State text maps to Modified, Removed or
 * Added. DeviceTypeCheck data is never read here.
 */
using System.Collections;
using System.Collections.Generic;

using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Model.DeviceNet;
using BelneVel.FieldbusMerge.Utils;

// ReSharper disable once CheckNamespace
namespace BelneVel.FieldbusMerge.Model.DeviceNet
{
    internal static class DeviceNetModificationsExtractor
    {
        /// <summary>
        /// This is an iterator, so no work happens at call time. A null argument throws
        /// NullReferenceException only on the first MoveNext.
        /// </summary>
        public static IEnumerable<IDifferenceInformation> GetDifferentElements(DeviceNetDeviceModifications
            deviceNetDeviceModifications)
        {
            // Both null checks let a document with no ConnectionConfiguration element, or with one
            // that has no groups, skip this section without error.
            if (deviceNetDeviceModifications.ConnectionConfiguration != null &&
                deviceNetDeviceModifications.ConnectionConfiguration.ParamGroup != null)
            {
                foreach (var paramGroup in deviceNetDeviceModifications.ConnectionConfiguration.ParamGroup)
                {
                    // Each group gets a fresh child list. The group record is still yielded when
                    // the list stays empty, so a group with no Param elements, or with only
                    // unrecognised states, yields a Modified record with zero children.
                    var diffSubs = new List<DifferenceInformation>();
                    if (paramGroup.Param != null)
                    {
                        foreach (var param in paramGroup.Param)
                        {
                            // Parameters whose state maps to None fall through the switch with no
                            // case and are dropped silently. This covers a missing State, unknown
                            // text and wrong casing.
                            switch (GetModificationState(param.State))
                            {
                                case DifferenceInformationType.Modified:
                                    // A Modified entry keeps both the old and new values, a
                                    // Removed entry keeps only the old value, and an Added entry
                                    // keeps only the new value.
                                    diffSubs.Add(new DifferenceInformation(param.Name, param.OldValue, param.NewValue));
                                    break;
                                case DifferenceInformationType.Removed:
                                    diffSubs.Add(new DifferenceInformation(param.Name, param.OldValue,  DifferenceInformationType.Removed));
                                    break;
                                case DifferenceInformationType.Added:
                                    diffSubs.Add(new DifferenceInformation(param.Name, param.NewValue, DifferenceInformationType.Added));
                                    break;
                            }
                        }
                    }

                    yield return new DifferenceInformation(paramGroup.Label, diffSubs,
                        DifferenceInformationType.Modified);
                }

            }

            // Top-level groups get the same per-parameter handling as the connection-configuration
            // groups above. Their records follow all of those.
            if (deviceNetDeviceModifications.ParamGroup != null)
            {
                foreach (var paramGroup in deviceNetDeviceModifications.ParamGroup)
                {
                    var diffSubs = new List<DifferenceInformation>();

                    if (paramGroup.Param != null)
                    {
                        foreach (var param in paramGroup.Param)
                        {
                            switch (GetModificationState(param.State))
                            {
                                case DifferenceInformationType.Modified:
                                    diffSubs.Add(new DifferenceInformation(param.Name, param.OldValue, param.NewValue));
                                    break;
                                case DifferenceInformationType.Removed:
                                    diffSubs.Add(new DifferenceInformation(param.Name, param.OldValue,
                                        DifferenceInformationType.Removed));
                                    break;
                                case DifferenceInformationType.Added:
                                    diffSubs.Add(new DifferenceInformation(param.Name, param.NewValue,
                                        DifferenceInformationType.Added));
                                    break;
                            }
                        }
                    }
                    yield return new DifferenceInformation(paramGroup.Label, diffSubs,
                                 DifferenceInformationType.Modified);
                }
            }
        }

        /// <summary>
        /// The match is exact and case-sensitive, and both "Added" and "New" map to Added. For
        /// example, "modified" or a null State returns None, so the caller skips that parameter.
        /// </summary>
        private static DifferenceInformationType GetModificationState(string stateText)
        {
            switch (stateText)
            {
                case "Modified":
                    return DifferenceInformationType.Modified;
                case "Removed":
                    return DifferenceInformationType.Removed;
                case "Added":
                case "New":
                    return DifferenceInformationType.Added;
                default: 
                    return DifferenceInformationType.None;
            }
        }
    }
}
