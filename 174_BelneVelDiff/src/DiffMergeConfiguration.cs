using Syritia.Components;

namespace BelneVel.Diff
{
    /// <summary>
    /// Configuration section "BelneVel.Diff.Configuration": the diff/merge options of the option page.
    /// </summary>
    public class DiffMergeConfiguration : SyritiaComponentConfiguration
    {
        public bool UseExpertView { get; set; }

        public bool MergeProtocolEnabled { get; set; }

        public bool UseFileBasedMerge { get; set; }
    }
}
