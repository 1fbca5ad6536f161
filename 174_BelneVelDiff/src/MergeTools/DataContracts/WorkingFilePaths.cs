/*
 * Locations for one merge: the working directory, the input copies and the file the tool writes.
 */
namespace BelneVel.Diff.MergeTools.DataContracts {
    public class WorkingFilePaths {
        public string TargetDirectory { get; set; }

        public string ComparisonFilePath { get; set; }

        public string OriginalFilePath { get; set; }

        public string OutputFilePath { get; set; }
    }
}
