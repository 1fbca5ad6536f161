/*
 * Display titles for the two files shown in a tool.
 */
namespace BelneVel.Diff.MergeTools.DataContracts {
    public class WorkingFileInfo {
        public string ComparisonFileTitle { get; set; }

        public string OriginalFileTitle { get; set; }
    }
}
