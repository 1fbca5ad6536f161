/*
 * Holds the result of a line diff as an observable list of DiffDescription blocks, plus counters a
 * view can bind to. BuildDifferences resets the state and then calls the OnBuildDifferences hook,
 * which subclasses implement by calling AddDifference once per block in display order. Each
 * block's start row is the running TotalLines, and only non-identical blocks raise DiffCount.
 * HasDifferences is a separate quick check that subclasses override; here it reports none.
 */
namespace BelneVel.Diff.ContextMerge.Files.Comparer
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using JetBrains.Annotations;

    using BelneVel.CoreUtil.Windows;
    using BelneVel.Diff.Properties;

    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class DiffBuilderBase<T> : NotifyPropertyChanged, IDiffBuilderBase
    {
        /// <summary>
        /// Shared result for a null side, so every such block points at the same empty instance; it
        /// must not be modified.
        /// </summary>
        private static readonly IList<string> EmptyList = new List<string>();

        private int diffCount;

        private ObservableCollection<DiffDescription> differences;

        private string leftContext;

        /// <summary>
        /// Gets or sets the number of total differences.
        /// </summary>
        public int DiffCount
        {
            get
            {
                return this.diffCount;
            }

            set
            {
                // LocalizedDiffCount is raised as well because its text is derived from this
                // count.
                if (value == this.diffCount) return;
                this.diffCount = value;
                this.FirePropertyChanged(() => this.DiffCount);
                this.FirePropertyChanged(() => this.LocalizedDiffCount);
            }
        }

        public ObservableCollection<DiffDescription> Differences
        {
            get
            {
                return this.differences;
            }

            set
            {
                if (Equals(value, this.differences)) return;
                this.differences = value;
                this.FirePropertyChanged(() => this.Differences);
            }
        }

        public string LeftContext
        {
            get
            {
                return this.leftContext;
            }

            set
            {
                if (value == this.leftContext) return;
                this.leftContext = value;
                this.FirePropertyChanged(() => this.LeftContext);
            }
        }

        public string LocalizedDiffCount
        {
            get
            {
                // Zero or a negative count both give the no-differences text; a count of 5 gives
                // the Differences format filled with 5.
                if (this.DiffCount < 1) return Resources.NoDifferences;
                if (this.DiffCount == 1) return Resources.OneDifference;
                return string.Format(Resources.Differences, this.DiffCount);
            }
        }

        public string RightContext { get; set; }

        public int TotalLines { get; set; }

        /// <summary>
        /// Builds the list of all differences.
        /// </summary>
        /// <param name="leftLines">The left side of the comparer.</param>
        /// <param name="rightLines">The right side of the comparer.</param>
        public void BuildDifferences(IList<T> leftLines, IList<T> rightLines)
        {
            // Clearing keeps the same collection instance, so views bound to Differences see the
            // removal rather than a new list.
            if (this.differences != null)
            {
                this.differences.Clear();
            }

            this.TotalLines = 0;
            // Reset before the hook so counts from an earlier build don't carry over.
            this.DiffCount = 0;

            this.OnBuildDifferences(leftLines, rightLines);
        }

        /// <summary>
        /// Faster than building all differences for checking if there are any differences or note
        /// </summary>
        public virtual bool HasDifferences(IList<T> leftLines, IList<T> rightLines)
        {
            return false;
        }

        protected void AddDifference(TextLineDiffType textLineDiffType, int currentLineNo, IList<string> lines1, int lines1Index, int lines1Count, IList<string> lines2, int lines2Index, int lines2Count)
        {
            var list1 = GetItems(lines1, lines1Index, lines1Count);
            var list2 = GetItems(lines2, lines2Index, lines2Count);

            // Created on first use through the field, so no Differences change notice is raised
            // for it.
            if (this.differences == null) this.differences = new ObservableCollection<DiffDescription>();

            // The block starts at the current TotalLines, which then grows by the longer side: 2
            // left lines against 5 right lines start the next block 5 rows later.
            this.differences.Add(new DiffDescription(this.TotalLines, textLineDiffType, list1, list2));
            this.TotalLines += Math.Max(list1.Count, list2.Count);

            // Identical blocks are listed for context but not counted.
            if (textLineDiffType != TextLineDiffType.Identical) this.DiffCount++;
        }

        protected virtual void OnBuildDifferences(IList<T> leftLines, IList<T> rightLines)
        {
        }

        private static IList<string> GetItems(IList<string> collection, int startIndex, int count)
        {
            if (collection == null) return EmptyList;
            var list = new List<string>();
            // -1 means up to the end: 10 lines from index 7 give 3 items. Items are copied, so
            // later edits such as ShiftTexts leave the source lines unchanged.
            if (count == -1) count = collection.Count - startIndex;
            for (var index = 0; index < count; ++index)
                list.Add(collection[startIndex + index]);
            return list;
        }
    }
}
