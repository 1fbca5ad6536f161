/*
 * View model for a signal group whose KRC index is the index of its first signal. ReplaceKrcIndex
 * renumbers the group's signals one after another from a shifted start and rewrites the group data
 * on both ends of the connection. CountSignalsOffset reports how many indices the group occupies
 * beyond its start.
 */
using System.Linq;
using BelneVel.CoreUtil.Windows;
using BelneVel.PartialProjectHandler.IoOffset.KrcGroup;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.PartialProjectHandler.IoOffset
{
    /// <summary>The editable index krc group vm.</summary>
    public class EditableIndexKrcGroupVm : NotifyPropertyChanged, IEditableIndexKrcGroup
    {
        private int krcIndex;
        private string krcSignal;

        public KrcGroup.IKrcGroup KrcGroup { get; set; }

        public IGroup OriginalGroup { get; }

        public ISignal ConnectedSignal { get; }

        public string DeviceNameForUi
        {
            get
            {
                // Drops the last path segment, so "A/B/C" gives "A/B", and a path with no slash
                // gives an empty string.
                var parts = ConnectedSignal.DisplayPath.Split('/');
                return string.Join("/", parts.Take(parts.Length - 1));
            }
        }

        public int KrcIndex
        {
            get => krcIndex;
            set
            {
                krcIndex = value;
                FirePropertyChanged(nameof(KrcIndex));
            }
        }

        public string KrcSignal
        {
            get => krcSignal;
            set
            {
                krcSignal = value;
                FirePropertyChanged(nameof(KrcSignal));
            }
        }

        public string FdtDeviceName { get; }
        /// <summary>
        /// Taken from the first signal, and null when there is no group or no signals.
        /// </summary>
        public string ResourceListName => OriginalGroup != null && OriginalGroup.Signals.Any() ? OriginalGroup.Signals.First().ResourceListName : null;

        public string SignalProviderSystemName => ConnectedSignal?.SignalProviderSystemName;

        public EditableIndexKrcGroupVm(IGroup group, ISignal connectedSignal)
        {
            OriginalGroup = group;
            ConnectedSignal = connectedSignal;
            KrcSignal = group?.DisplayName;
            KrcIndex = GetKrcIndex(group);
        }

        public void ReplaceKrcIndex(int offset)
        {
            // The start index is read before the loop renumbers the signals, so the old start is
            // passed to the XML and group updates below.
            var oldGroupStartIndex = OriginalGroup.Signals.First().Index;
            for (var i = 0; i < OriginalGroup.Signals.Count; i++)
            {
                // With KrcIndex 10, offset 5 and three signals, the new indices are 15, 16 and 17.
                // KrcIndex itself is not changed.
                var newKrcIndex = KrcIndex + offset + i;
                OriginalGroup.Signals[i].ReplaceKrcResourceListIndex(newKrcIndex);
            }

            var newGroupStartIndex = KrcIndex + offset;
            // Either side of the connection may be the group, and only a side that is a group gets
            // its attributes rewritten.
            if (ConnectedSignal.Connection.Signal1.IsGroup)
                ConnectedSignal.Connection.Signal1.ReplaceXmlAttributesForGroup(oldGroupStartIndex, newGroupStartIndex);

            if (ConnectedSignal.Connection.Signal2.IsGroup)
                ConnectedSignal.Connection.Signal2.ReplaceXmlAttributesForGroup(oldGroupStartIndex, newGroupStartIndex);

            OriginalGroup.AdjustKrcData(oldGroupStartIndex, newGroupStartIndex);
        }

        public int CountSignalsOffset()
        {
            // A group of four signals spans the three indices after its start, so this returns 3.
            return OriginalGroup.Signals.Count - 1;
        }

        private int GetKrcIndex(IGroup group)
        {
            var signal = group?.Signals?.First();

            // Returns -1 when the group or its signal list is null.
            return signal?.Index ?? -1;
        }
    }
}
