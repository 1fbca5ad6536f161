using System;

using JetBrains.Annotations;

namespace BelneVel.Diff.ContextMerge.Files.Nodes
{
    /// <summary>
    /// Diese Klasse beinhaltet alle Zählungen von Knoten für einen bestimmten Bearbeitungszustand.
    /// </summary>
    [PublicAPI]
    public class DirectoryChildrenStatistic
    {
        /// <summary>
        /// All counts are fixed once built, and the owning node replaces the instance to refresh
        /// them. Reading a subfolder's Statistic builds that subfolder's counts too, so the whole
        /// subtree is counted.
        /// </summary>
        public DirectoryChildrenStatistic(DirectoryMergeNode directory)
        {
            Directory = directory;
            Count = 0;
            ModifiedCount = 0;
            UnchangedCount = 0;
            ChangedCount = 0;
            AddedCount = 0;
            DeletedCount = 0;
            SelectableCount = 0;
            CountFiles();
            CountDirectories();
        }

        /// <summary>
        /// Die statistischen Daten für das angegebene Verzeichnis.
        /// </summary>
        /// <value>The directory.</value>
        public DirectoryMergeNode Directory { get; }

        #region Properties

        /// <summary>
        /// Die Anzahl aller Dateien und Verzeichnisse.
        /// </summary>
        /// <value>The count.</value>
        public int Count { get; private set; }

        /// <summary>
        /// Die Anzahl aller modifizierten Dateien und Verzeichnisse.
        /// </summary>
        /// <value>The modified count.</value>
        public int ModifiedCount { get; private set; }

        /// <summary>
        /// Die Anzahl aller unveränderten Dateien und Verzeichnisse.
        /// </summary>
        /// <value>The unchanged count.</value>
        public int UnchangedCount { get; private set; }

        /// <summary>
        /// Die Anzahl aller veränderten Dateien.
        /// </summary>
        /// <value>The changed count.</value>
        public int ChangedCount { get; private set; }

        /// <summary>
        /// Die Anzahl aller hinzugefügten Dateien und Verzeichnisse.
        /// </summary>
        /// <value>The added count.</value>
        public int AddedCount { get; private set; }

        /// <summary>
        /// Die Anzahl aller gelöschten Dateien und Verzeichnisse.
        /// </summary>
        /// <value>The deleted count.</value>
        public int DeletedCount { get; private set; }

        /// <summary>
        /// Die Anzahl aller selektierbaren Dateien und Verzeichnisse.
        /// </summary>
        /// <value>The selectable count.</value>
        public int SelectableCount { get; private set; }

        #region Overrides of Object

        public override string ToString()
        {
            return string.Format("Unchanged: {0}, Changed: {1}, Added: {2}, Deleted: {3}", UnchangedCount, ChangedCount, AddedCount, DeletedCount);
        }

        #endregion

        private void CountFiles()
        {
            foreach (FileMergeNode fileMergeNode in Directory.Files)
            {
                Count++;
                switch (fileMergeNode.MergeAction)
                {
                    case Merge.MergeAction.None:
                        UnchangedCount++;
                        break;
                    // A changed file counts as both Changed and Modified. ChangedCount only ever
                    // counts files.
                    case Merge.MergeAction.Modified:
                        ChangedCount++;
                        ModifiedCount++;
                        break;
                    case Merge.MergeAction.Added:
                        AddedCount++;
                        ModifiedCount++;
                        break;
                    case Merge.MergeAction.Excluded:
                        DeletedCount++;
                        ModifiedCount++;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                if (fileMergeNode.IsSelectionEnabled)
                    SelectableCount++;
            }
        }

        private void CountDirectories()
        {
            foreach (DirectoryMergeNode directoryMergeNode in Directory.SubDirectories)
            {
                Count++;
                switch (directoryMergeNode.MergeAction)
                {
                    case Merge.MergeAction.None:
                        UnchangedCount++;
                        break;
                    // A modified folder counts itself as unchanged, and its changes reach the
                    // totals through the subtree sums below. It is selectable only when empty or
                    // when something inside it is selectable.
                    case Merge.MergeAction.Modified:
                        UnchangedCount++;
                        if (!directoryMergeNode.HasChildren || directoryMergeNode.Statistic.SelectableCount > 0)
                            SelectableCount++;
                        break;
                    case Merge.MergeAction.Added:
                        AddedCount++;
                        ModifiedCount++;
                        // Added folders are always selectable, whatever they contain.
                        SelectableCount++;
                        break;
                    case Merge.MergeAction.Excluded:
                        DeletedCount++;
                        ModifiedCount++;
                        if (!directoryMergeNode.HasChildren || directoryMergeNode.Statistic.SelectableCount > 0)
                            SelectableCount++;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                // Subtree totals are summed in, but SelectableCount is not, so it counts direct
                // children only. Example: one file plus one folder holding two files gives Count 1
                // + 1 + 2 = 4.
                Count += directoryMergeNode.Statistic.Count;
                ModifiedCount += directoryMergeNode.Statistic.ModifiedCount;
                UnchangedCount += directoryMergeNode.Statistic.UnchangedCount;
                ChangedCount += directoryMergeNode.Statistic.ChangedCount;
                AddedCount += directoryMergeNode.Statistic.AddedCount;
                DeletedCount += directoryMergeNode.Statistic.DeletedCount;
            }
        }

        #endregion
    }
}
