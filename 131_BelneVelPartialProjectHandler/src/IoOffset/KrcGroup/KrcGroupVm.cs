/*
 * Represents one KRC group: the original index range of its signals plus an editable new start
 * that shifts the end by the same amount. Changing the start notifies the view and calls the
 * validate callback; CompareTo and IsKrcGroupsInIoArea judge the new range, and ReplaceKrcIndex
 * applies the shift to every signal.
 */
namespace BelneVel.PartialProjectHandler.IoOffset.KrcGroup
{
    using System.Collections.Generic;
    using System.Linq;
    using System;
    using Atoms.Device;

    using CoreUtil.Windows;

    using Enums;
    using CoreUtil.ExtensionMethods;

    public class KrcGroupVm : NotifyPropertyChanged, IKrcGroup
    {
        private readonly Action validateAction;

        private ErrorLevel errorLevel;

        private int krcStartIndexNew;

        public KrcGroupVm(IEnumerable<IEditableIndex> signals, PredefinedResourceList resourceListName, Action validateAction)
        {
            this.Id = Guid.NewGuid();
            this.validateAction = validateAction;
            this.Signals = signals;
            var signalsArr = this.Signals
                as IEditableIndex[]
                ?? this.Signals.ToArray();

            // With no signals only Id and Signals are set, and all indices stay zero.
            if (signalsArr.Any())
            {
                this.FdtDeviceName = signalsArr.First().FdtDeviceName;
                this.ResourceListName = resourceListName;
                // The start is the smallest KRC index, and the new start begins equal to it, so no
                // shift is pending at first.
                this.KrcStartIndex = signalsArr.OrderBy(x => x.KrcIndex).First().KrcIndex;
                this.krcStartIndexNew = this.KrcStartIndex;
                this.KrcEndIndex = this.CalculateKrcEndIndex(signalsArr);
                this.DeviceNameForUi = signalsArr.First().DeviceNameForUi;
            }
        }

        public Guid Id { get; }

        public string FdtDeviceName { get; }

        /// <summary>
        /// Example: an original range of 3 to 7 with a new start of 10 gives a new end of 14.
        /// </summary>
        public int KrcEndIndexNew
        {
            get
            {
                if (this.KrcStartIndex != this.krcStartIndexNew)
                {
                    return this.KrcEndIndex + (this.krcStartIndexNew - this.KrcStartIndex);
                }

                return this.KrcEndIndex;
            }
        }

        public PredefinedResourceList ResourceListName { get; }

        public int KrcStartIndex { get; }

        public int KrcEndIndex { get; }

        public int KrcStartIndexNew
        {
            get
            {
                return this.krcStartIndexNew;
            }

            set
            {
                if (this.krcStartIndexNew != value)
                {
                    this.krcStartIndexNew = value;
                    this.FirePropertyChanged("KrcStartIndexNew");
                    this.FirePropertyChanged("KrcEndIndexNew");
                    // Validation runs only on a real change, after both the new start and the new
                    // end were announced.
                    this.validateAction?.Invoke();
                }
            }
        }

        public IEnumerable<IEditableIndex> Signals { get; }

        public string DeviceNameForUi { get; }

        public ErrorLevel ErrorLevel
        {
            get
            {
                return this.errorLevel;
            }

            set
            {
                this.errorLevel = value;
                this.FirePropertyChanged("ErrorLevel");
            }
        }

        /// <summary>
        /// Returns 0 only when the resource list and both new bounds match, otherwise -1 and never
        /// a positive number, so it works as an equality test rather than an ordering.
        /// </summary>
        public int CompareTo(IKrcGroup krcGroup)
        {
            if (this.ResourceListName == krcGroup.ResourceListName
                && this.KrcStartIndexNew == krcGroup.KrcStartIndexNew
                && this.KrcEndIndexNew == krcGroup.KrcEndIndexNew)
            {
                return 0;
            }

            return -1;
        }

        public bool IsKrcGroupsInIoArea(int maxCountConnections)
        {
            // The new range fits when it starts above zero and ends at or below
            // maxCountConnections; with 8 connections, 1 to 8 fits and 2 to 9 does not.
            return this.KrcStartIndexNew > 0 && !(this.KrcEndIndexNew > maxCountConnections);
        }

        public void ReplaceKrcIndex()
        {
            // Each signal moves by the gap between the new and the original start, e.g. 10 - 3 =
            // 7.
            var offset = this.KrcStartIndexNew - this.KrcStartIndex;
            this.Signals.ForEach(x => x.ReplaceKrcIndex(offset));
        }

        private int CalculateKrcEndIndex(IEditableIndex[] signalsArr)
        {
            // Only the entry with the highest index decides the end; if it stands for a whole
            // group it covers one index per signal of that group, so index 5 with 4 signals ends
            // at 8.
            IEditableIndex maxTargetIndex = signalsArr.OrderByDescending(x => x.KrcIndex).First();
            if (maxTargetIndex is IEditableIndexKrcGroup)
            {
                return maxTargetIndex.KrcIndex + ((IEditableIndexKrcGroup)maxTargetIndex).OriginalGroup.Signals.Count - 1;
            }

            return maxTargetIndex.KrcIndex;
        }
    }
}
