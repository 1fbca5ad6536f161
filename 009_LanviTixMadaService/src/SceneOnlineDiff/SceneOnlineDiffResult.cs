using System.Collections.Generic;
using System.Linq;

namespace LanviTix.MadaService.SceneOnlineDiff
{
    /// <summary>
    /// The differences found between the scene and the online controller.
    /// </summary>
    public sealed class SceneOnlineDiffResult
    {
        /// <summary>
        /// A result without differences.
        /// </summary>
        public static readonly SceneOnlineDiffResult Empty = new SceneOnlineDiffResult(new SceneOnlineDiffEntry[0]);

        public SceneOnlineDiffResult(IEnumerable<SceneOnlineDiffEntry> entries)
        {
            this.Entries = (entries ?? Enumerable.Empty<SceneOnlineDiffEntry>()).ToList();
        }

        /// <summary>
        /// The differences, in the order they were found.
        /// </summary>
        public IReadOnlyList<SceneOnlineDiffEntry> Entries { get; }

        /// <summary>
        /// The most severe difference type; None when there is no entry.
        /// </summary>
        public SceneOnlineDiffType OverallDiffType =>
            this.Entries.Count == 0 ? SceneOnlineDiffType.None : this.Entries.Max(e => e.DiffType);
    }
}
