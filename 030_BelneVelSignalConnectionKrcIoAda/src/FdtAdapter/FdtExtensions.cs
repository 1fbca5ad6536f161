/*
 * Extension helpers for the FDT adapter's signal lists. They generate names that do not clash with
 * existing signals, detect user-defined signals that still match their original, find channel
 * proxies overlapping a signal's bit range, replace list items in place and reorder DTM tree nodes
 * to follow a given DTM sequence. The two redundancy filters share EqualsOriginalSignal as their
 * test.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Syritia.SignalConnection;
using Syritia.Fdt.Container;

using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.SignalConnection.Common.HelperClasses;
using BelneVel.CoreUtil.Logging;
using BelneVel.Merge;
using BelneVel.SignalConnection.KrcIoAdapter.AAdapter;

namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter
{
    internal static class FdtExtensions
    {
        public static string CreateUniqueDummyName<T>(this ObservableCollection<T> signals, IIOSignal template)
            where T : ASignal<T>
        {
            // The counter is pre-incremented, so the first candidate after the unchanged template
            // name is Name_2, then Name_3, until no signal carries it.
            int suffixNumber = 1;
            string dummyName = template.Name;

            while (signals.Any(signal => signal.Name == dummyName))
                dummyName = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}_{1}", template.Name, ++suffixNumber);

            return dummyName;
        }

        public static string CreateUniqueName(this IEnumerable<IFdtSignal> signals, IFdtSignal template, bool allowSameNameAsSignal)
        {
            string[] dummyName = { template.Name };

            #region Remove tailing numbers
            // Scans from the end: trailing digits after an underscore are cut at the underscore,
            // so Out_12 becomes Out, while a non-digit before any underscore keeps the full name,
            // so Out12 stays Out12; an all-digit or empty name is kept whole.
            int end = dummyName[0].Length - 1;
            for (; end >= 0; end--)
            {
                if (dummyName[0][end] == '_')
                    break;
                if (dummyName[0][end] < '0' || dummyName[0][end] > '9')
                {
                    end = dummyName[0].Length;
                    break;
                }
            }
            if (end == -1)
                end = dummyName[0].Length;
            string strippedName = dummyName[0].Substring(0, end);
            #endregion

            int suffixNumber = 2;
            bool hasDuplicateName;
            do
            {
                hasDuplicateName = false;

                // The filter reads dummyName[0] lazily, so a rename inside the loop changes what
                // later candidates are compared with. Each match bumps the suffix, and the outer
                // loop repeats until a whole pass finds none. With allowSameNameAsSignal set, the
                // template itself does not count as a clash.
                foreach (var signal in signals.Where(candidate => dummyName[0] == candidate.Name && (!candidate.Equals(template) || !allowSameNameAsSignal)))
                {
                    hasDuplicateName = true;
                    dummyName[0] = $"{strippedName}_{suffixNumber}";
                    suffixNumber++;
                }
            }
            while (hasDuplicateName);

            return dummyName[0];
        }

        public static bool EqualsOriginalSignal(IUserDefinedFdtSignal userDefinedSignal)
        {
            // A user-defined signal counts as redundant when name, bit offset, direction, bit
            // width and signal class all equal its original's and it swaps no bytes.
            return userDefinedSignal.Name == userDefinedSignal.OriginalSignal.Name &&
                userDefinedSignal.Address.TotalBitOffset == userDefinedSignal.OriginalSignal.Address.TotalBitOffset &&
                userDefinedSignal.IOType == userDefinedSignal.OriginalSignal.IOType &&
                userDefinedSignal.GetBitWidth() == userDefinedSignal.OriginalSignal.GetBitWidth() &&
                userDefinedSignal.DataType.GetSignalClass() == userDefinedSignal.OriginalSignal.DataType.GetSignalClass() &&
                userDefinedSignal.SwappedBytes == 0;
        }

        public static List<ProcessChannelProxy> FindAllChannelProxies(this List<ProcessChannelProxy> channelProxies, IUserDefinedFdtSignal signal)
        {
            // bit positions include the offset which has been added on export
            long lowerBitOffset = signal.Address.TotalBitOffset;
            long upperBitOffset = signal.Address.TotalBitOffset + signal.GetBitWidth();
            IOType direction = signal.IOType;

            // Half-open ranges are tested for overlap: a signal at bit 8 with width 8 covers 8 to
            // 16, so a proxy at 12 with width 8 matches and one at 16 does not; the direction must
            // also be equal.
            return channelProxies.FindAll(x => x.Address.TotalBitOffset < upperBitOffset &&
                x.Address.TotalBitOffset + x.GetBitWidth() > lowerBitOffset &&
                x.IOType == direction);
        }

        public static ProcessChannelProxy Get(this IEnumerable<ProcessChannelProxy> channels, string channelPath)
        {
            return channels.FirstOrDefault(channel => channel.ChannelPath == channelPath);
        }

        public static void RemoveRedundantUserDefinedSignals(this List<IUserDefinedFdtSignal> signals)
        {
            signals.RemoveAll(EqualsOriginalSignal);
        }

        public static IEnumerable<IUserDefinedFdtSignal> GetNotRedundantUserDefinedSignals(this IEnumerable<IUserDefinedFdtSignal> signals)
        {
            return signals.Where(x => EqualsOriginalSignal(x) == false);
        }

        public static void Replace<T>(this IList<T> list, T oldItem, params T[] newItems)
        {
            // The lock is taken on the list object itself. An absent oldItem leaves the list
            // unchanged; otherwise the new items take its index in their given order.
            lock (list)
            {
                int index = list.IndexOf(oldItem);

                if (index == -1)
                    return;

                list.RemoveAt(index);

                for (int i = 0; i < newItems.Length; i++)
                {
                    list.Insert(index + i, newItems[i]);
                }
            }
        }

        /// <summary>
        /// Every item must be an FdtTreeItem and each DTM may appear only once, since Cast and
        /// ToDictionary throw otherwise. Nodes whose DTM is in dtms follow that order, and the rest
        /// are appended after them in dictionary enumeration order.
        /// </summary>
        public static void Sort(this ObservableCollection<ATreeItem<AFdtSignal>> source, IEnumerable<IDtmProxy> dtms)
        {
            // Convert to dictionary
            Dictionary<IDtmProxy, FdtTreeItem> treeNodes = source.ToList().Cast<FdtTreeItem>().ToDictionary(treeNode => treeNode.Dtm);

            // clear and sort
            source.Clear();
            foreach (var dtm in dtms)
                if (treeNodes.ContainsKey(dtm))
                {
                    source.Add(treeNodes[dtm]);
                    treeNodes.Remove(dtm);
                }

            // Add remaining nodes unsorted
            foreach (var remainingNode in treeNodes.Values)
                source.Add(remainingNode);
        }
    }
}
