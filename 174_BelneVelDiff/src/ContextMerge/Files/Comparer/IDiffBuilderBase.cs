using System.Collections.ObjectModel;

namespace BelneVel.Diff.ContextMerge.Files.Comparer
{
    /// <summary>
    /// Base definition of the diff builder.
    /// </summary>
    public interface IDiffBuilderBase
    {
        /// <summary>
        ///     The diff count.
        /// </summary>
        int DiffCount { get; set; }

        /// <summary>
        /// Gets all the differences
        /// </summary>
        ObservableCollection<DiffDescription> Differences { get; set; }

        /// <summary>
        ///     The left context name.
        /// </summary>
        string LeftContext { get; set; }

        /// <summary>
        ///     Gets the localized difference count
        /// </summary>
        string LocalizedDiffCount { get; }

        /// <summary>
        ///     The right context name.
        /// </summary>
        string RightContext { get; set; }

        /// <summary>
        ///     The total lines per file.
        /// </summary>
        int TotalLines { get; set; }
    }
}
