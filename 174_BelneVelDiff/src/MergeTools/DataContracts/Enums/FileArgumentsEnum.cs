using BelneVel.CoreUtil.Attributes;
using BelneVel.Diff.Properties;

namespace BelneVel.Diff.MergeTools.DataContracts.Enums
{
    /// <summary>
    /// Enum of file as argument to use by an external tool.
    /// </summary>
    public enum FileArgumentsEnum
    {
        /// <summary>
        /// Original file.
        /// </summary>
        [LocalizedDescription("MergeToolsOptionsOriginalFile", typeof(Resources))]
        OriginalFile = 1,

        /// <summary>
        /// External file.
        /// </summary>
        [LocalizedDescription("MergeToolsOptionsExternalFile", typeof(Resources))]
        ExternalFile = 2,

        /// <summary>
        /// The output file.
        /// </summary>
        [LocalizedDescription("MergeToolsOptionsOutputFile", typeof(Resources))]
        OutputFile = 3,

        /// <summary>
        /// The original file display name.
        /// </summary>
        [LocalizedDescription("MergeToolsOptionsOriginalFileDisplaName", typeof(Resources))]
        OriginalFileDisplayName = 4,

        /// <summary>
        /// The external file display name.
        /// </summary>
        [LocalizedDescription("MergeToolsOptionsExternalFileDisplaName", typeof(Resources))]
        ExternalFileDisplayName = 5
    }
}
