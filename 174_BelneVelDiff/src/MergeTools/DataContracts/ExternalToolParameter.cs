/*
 * Carries the file paths and titles for one external tool run, plus a callback invoked with a flag
 * and this parameter object.
 */
namespace BelneVel.Diff.MergeTools.DataContracts {
    using System;

    public class ExternalToolParameter {

        public string OriginalPath { get; set; }

        public string ComparisonPath { get; set; }

        public Action<bool, ExternalToolParameter> ToolClosed { get; set; }

        public WorkingFileInfo WorkingFileInfo { get; set; }
    }
}
