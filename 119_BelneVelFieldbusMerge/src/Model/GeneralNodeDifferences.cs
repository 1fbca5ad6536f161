/*
 * Flattens a tree of difference entries into an ordered list of display rows, walking depth first
 * with the parent before its children. Each row gets a running index and is shifted by its depth.
 * An entry that has children is shown as a header row, while an entry without children keeps its
 * own change type. A second constructor takes rows that are already built, and the count
 * properties always reflect the current list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BelneVel.Diff.ContextMerge.Files.Comparer;
using BelneVel.Diff.Properties;
using BelneVel.Dtms.Common.Helpers;

namespace BelneVel.FieldbusMerge.Model
{
    internal class GeneralNodeDifferences : IDiffBuilderBase
    {
        public GeneralNodeDifferences()
        {
            Differences = new ObservableCollection<DiffDescription>();
        }

        public GeneralNodeDifferences(IEnumerable<IDifferenceInformation> diffs) : this()
        {
            // The index is shared across the whole walk, so for example a root with two leaf
            // children gives row 0 at level 0, then rows 1 and 2 at level 1.
            var index = 0;
            var level = 0;
            foreach (var diff in diffs)
            {
                AddDiff(ref index, level, diff);
            }
        }

        private void AddDiff(ref int index, int level, IDifferenceInformation diff)
        {
            // Any entry with children is a header: its type becomes Default and both texts get
            // header formatting, whatever its own DiffType says.
            var isHeader = diff.Children.Any();
            var differenceInfo = new DiffDescription(index++,
                (isHeader ? TextLineDiffType.Default : GetTextLineDiffType(diff.DiffType)), 
                new List<string> {GetItemTextStyle(isHeader,diff.OldValue)},
                new List<string> {GetItemTextStyle(isHeader,diff.NewValue)});
            differenceInfo.ShiftTexts(level);
            Differences.Add(differenceInfo);
            foreach (var difference in diff.Children)
            {
                AddDiff(ref index,level + 1, difference);
            }
        }

        private TextLineDiffType GetTextLineDiffType(DifferenceInformationType diffDiffType)
        {
            switch (diffDiffType)
            {
                case DifferenceInformationType.Changed:
                    return TextLineDiffType.Changed;
                case DifferenceInformationType.Added:
                    return TextLineDiffType.Inserted;
                case DifferenceInformationType.Removed:
                    return TextLineDiffType.Deleted;
                case DifferenceInformationType.NoChange:
                    return TextLineDiffType.Unknown;
            }
            // NoChange maps to Unknown, and any value not listed falls through to Default.
            return TextLineDiffType.Default;
        }

        private string GetItemTextStyle(bool isHeader, string diffOldValue)
        {
            if (!isHeader)
            {
                return diffOldValue;
            }

            return DiffDescription.GetHeaderFormatingText(diffOldValue);
        }

        public GeneralNodeDifferences(IEnumerable<DiffDescription> diffs) : this()
        {
            foreach (var diff in diffs)
            {
                Differences.Add(diff);
            }
        }

        /// <summary>
        /// The setter ignores its value, so the count always equals Differences.Count, and header
        /// rows are counted too.
        /// </summary>
        public int DiffCount
        {
            get { return Differences.Count; }
            set { }
        }

        public ObservableCollection<DiffDescription> Differences { get; set; }
        public string LeftContext { get; set; }
        /// <summary>
        /// Zero rows gives NoDifferences and one gives OneDifference. With five rows, the
        /// Differences format string is filled with 5.
        /// </summary>
        public string LocalizedDiffCount => DiffCount < 1
            ? Resources.NoDifferences
            : DiffCount == 1
                ? Resources.OneDifference
                : string.Format(Resources.Differences, DiffCount);

        public string RightContext { get; set; }

        /// <summary>
        /// Mirrors DiffCount, and its setter is likewise ignored.
        /// </summary>
        public int TotalLines
        {
            get { return Differences.Count; }
            set { }
        }
    }
}
