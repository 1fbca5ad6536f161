/*
 * Compares a left and a right list of connections and groups the outcome by device name. Each left
 * connection is checked against the right list with the provider's comparer. A full match is
 * recorded as identical; a right connection with the same base signal and destination device makes
 * the pair changed; anything else is left-only. A right connection that shares base signal and
 * destination device with no left connection is right-only. The provider builds every destination
 * description and group name, so its side predicates decide what counts as source and target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Diff.ContextMerge.Files.Comparer;
using BelneVel.FieldbusMerge.ModelConnections;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge.Utils
{
    public class FieldBusConnectionAnalyzer<T> where T : ISignal
    {
        private IConnectionInformationProvider<T> connectionInformationProvider;

        public FieldBusConnectionAnalyzer(IConnectionInformationProvider<T> connectionInformationProvider)
        {
            this.connectionInformationProvider = connectionInformationProvider;
        }

        /// <summary>
        /// Returns a map from group name to lines. In each group, deleted and changed lines come
        /// first, then right-only, then identical, each in list order. A null rightLines makes
        /// every left connection left-only and adds nothing from the right.
        /// </summary>
        public Dictionary<String, List<ConnectionDiffLine<T>>> Compare(IList<IConnection<T>> leftLines, IList<IConnection<T>> rightLines)
        {
            var deletedLines = new List<Tuple<ConnectionDestinationDescription<T>, ConnectionDestinationDescription<T>>>();
            var addedLines = new List<ConnectionDestinationDescription<T>>();
            var both = new List<Tuple<ConnectionDestinationDescription<T>, ConnectionDestinationDescription<T>>>();

            for (var li = 0; li < leftLines.Count; li++)
            {
                var connL = leftLines[li];
                Tuple<ConnectionDestinationDescription<T>, ConnectionDestinationDescription<T>> sameBaseFounded = null;

                var isSame = false;
                if (rightLines != null)
                {
                    // The scan starts at the same index on the right and wraps around, so each
                    // right index is tried once and pairs at the same position are found first.
                    // Example: li 2 with 5 right lines tries 2, 3, 4, then 0, 1; li 6 tries 0 to 4
                    // in the second loop only.
                    for (var ri = li; ri < rightLines.Count; ri++)
                    {
                        isSame = IsSameConnection(rightLines[ri], connL, both, ref sameBaseFounded);
                        // IsSameConnection has already added a full match to both; breaking pairs
                        // the left connection with just one right connection.
                        if (isSame) break;
                    }

                    if (isSame == false)
                    {
                        var scanCount = Math.Min(li, rightLines.Count);
                        for (var ri = 0; ri < scanCount; ri++)
                        {
                            isSame = IsSameConnection(rightLines[ri], connL, both, ref sameBaseFounded);
                            if (isSame) break;
                        }
                    }
                }

                if (!isSame)
                {
                    // sameBaseFounded holds a right connection that shared base signal and
                    // destination device, so the line is reported as a changed pair rather than
                    // left-only.
                    if (sameBaseFounded != null)
                    {
                        deletedLines.Add(sameBaseFounded);
                    }
                    else
                    {
                        deletedLines.Add(Tuple.Create(connectionInformationProvider.GetDestinationInfoLeft(connL, FieldBusConnectionsComparerResult.Connection), (ConnectionDestinationDescription<T>)null));
                    }
                }
            }

            if (rightLines != null)
            {
                for (var ri = 0; ri < rightLines.Count; ri++)
                {
                    var notAdded = false;
                    var connR = rightLines[ri];
                    // Same wrap-around scan as above, but here only base signal and destination
                    // device count. A right connection that matches some left connection that way
                    // is not reported as added.
                    for (var li = ri; li < leftLines.Count; li++)
                    {
                        if (connectionInformationProvider.IsSameBaseSignalSameDestinationDevice(leftLines[li], connR))
                        {
                            notAdded = true;
                            break;
                        }
                    }

                    if (notAdded == false)
                    {
                        var scanCount = Math.Min(ri, leftLines.Count);
                        for (var li = 0; li < scanCount; li++)
                        {
                            if (connectionInformationProvider.IsSameBaseSignalSameDestinationDevice(leftLines[li], connR))
                            {
                                notAdded = true;
                                break;
                            }
                        }
                    }

                    if (notAdded == false)
                    {
                        addedLines.Add(connectionInformationProvider.GetDestinationInfoRight(connR, FieldBusConnectionsComparerResult.Connection));
                    }
                }
            }

            var result = new Dictionary<String, List<ConnectionDiffLine<T>>>();

            foreach (var item in deletedLines)
            {
                List<ConnectionDiffLine<T>> ll;
                // Deleted and changed lines are grouped by the left description's target device;
                // right-only lines use the right description.
                var groupName = connectionInformationProvider.GetGroupName(item.Item1);
                if (result.TryGetValue(groupName, out ll) == false)
                {
                    ll = new List<ConnectionDiffLine<T>>();
                    result.Add(groupName, ll);
                }

                // A pair with a right description is Changed; a null second item marks a left-only
                // line.
                ll.Add(new ConnectionDiffLine<T>(item.Item1, item.Item2, item.Item2 == null ? TextLineDiffType.LeftOnly : TextLineDiffType.Changed));
            }

            foreach (var item in addedLines)
            {
                List<ConnectionDiffLine<T>> ll;
                var groupName = connectionInformationProvider.GetGroupName(item);
                if (result.TryGetValue(groupName, out ll) == false)
                {
                    ll = new List<ConnectionDiffLine<T>>();
                    result.Add(groupName, ll);
                }

                ll.Add(new ConnectionDiffLine<T>(null, item, TextLineDiffType.RightOnly));
            }

            foreach (var bothItem in both)
            {
                List<ConnectionDiffLine<T>> ll;
                var groupName = connectionInformationProvider.GetGroupName(bothItem.Item1);
                if (result.TryGetValue(groupName, out ll) == false)
                {
                    ll = new List<ConnectionDiffLine<T>>();
                    result.Add(groupName, ll);
                }

                ll.Add(new ConnectionDiffLine<T>(bothItem.Item1, bothItem.Item2, TextLineDiffType.Identical));
            }

            return result;
        }

        private bool IsSameConnection(IConnection<T> connR, IConnection<T> connL, List<Tuple<ConnectionDestinationDescription<T>, ConnectionDestinationDescription<T>>> both, ref Tuple<ConnectionDestinationDescription<T>, ConnectionDestinationDescription<T>> sameBaseFounded)
        {
            // The comparer result is passed into both descriptions so that their difference text
            // reflects how the pair matched.
            var isSame = connectionInformationProvider.IsSame(connL, connR);
            if (isSame == FieldBusConnectionsComparerResult.Connection)
            {
                both.Add(Tuple.Create(connectionInformationProvider.GetDestinationInfoLeft(connL, isSame), connectionInformationProvider.GetDestinationInfoRight(connR, isSame)));
                return true;
            }

            if (connectionInformationProvider.IsSameBaseSignalSameDestinationDevice(connL, connR))
            {
                // Overwritten on each later hit, so the last qualifying right connection in scan
                // order wins.
                sameBaseFounded = Tuple.Create(connectionInformationProvider.GetDestinationInfoLeft(connL, isSame), connectionInformationProvider.GetDestinationInfoRight(connR, isSame));
            }

            return false;
        }
    }
}
