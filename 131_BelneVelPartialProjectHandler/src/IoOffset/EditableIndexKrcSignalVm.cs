/*
 * View model for a single KRC signal, the counterpart of the group view model, with the same
 * index-shifting contract. A single signal takes up no extra indices, so CountSignalsOffset is
 * always 0. CompareTo serves as an identity test used to match conflict entries to grid rows.
 */
using System;
using BelneVel.CoreUtil.Windows;
using BelneVel.PartialProjectHandler.IoOffset.KrcGroup;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.PartialProjectHandler.IoOffset
{
    /// <summary>The editable index krc signal.</summary>
    public class EditableIndexKrcSignalVm : NotifyPropertyChanged, IEditableIndexKrcSignal, IComparable<EditableIndexKrcSignalVm>
    {
        private int krcIndex;
        private string krcSignal;

        public EditableIndexKrcSignalVm(ISignal signal, ISignal connectedSignal)
        {
            OriginalSignal = signal;
            ConnectedSignal = connectedSignal;

            KrcSignal = signal.DisplayName;
            KrcIndex = signal.Index;
        }

        /// <summary>
        /// Removes every occurrence of "/" plus the signal's name, so "Dev/Mod/Sig" with the name
        /// "Sig" gives "Dev/Mod". A null path gives null.
        /// </summary>
        public string DeviceNameForUi => ConnectedSignal.DisplayPath?.Replace("/" + ConnectedSignal.DisplayName, "");

        public KrcGroup.IKrcGroup KrcGroup { get; set; }

        public ISignal OriginalSignal { get; }

        public int KrcIndex
        {
            get => krcIndex;
            set
            {
                krcIndex = value;
                FirePropertyChanged(nameof(KrcIndex));
            }
        }

        public ISignal ConnectedSignal { get; }

        public string KrcSignal
        {
            get => krcSignal;
            set
            {
                krcSignal = value;
                FirePropertyChanged(nameof(KrcSignal));
            }
        }

        public string FdtDeviceName => OriginalSignal.FdtDeviceName;
        public string ResourceListName => OriginalSignal.ResourceListName;
        public string SignalProviderSystemName => OriginalSignal.SignalProviderSystemName;

        public void ReplaceKrcIndex(int offset)
        {
            // Only the underlying signal gets the new index, and KrcIndex keeps its old value.
            var newKrcIndex = KrcIndex + offset;
            OriginalSignal.ReplaceKrcResourceListIndex(newKrcIndex);
        }

        public int CountSignalsOffset()
        {
            return 0;
        }

        public int CompareTo(EditableIndexKrcSignalVm other)
        {
            // Returns 0 only when the index and all three names match, and -1 otherwise. It never
            // returns 1, so it tests for a match and gives no sort order.
            if (KrcIndex == other.KrcIndex &&
                string.Equals(FdtDeviceName, other.FdtDeviceName) &&
                string.Equals(ResourceListName, other.ResourceListName) &&
                string.Equals(SignalProviderSystemName, other.SignalProviderSystemName))
                return 0;

            return -1;
        }
    }
}
