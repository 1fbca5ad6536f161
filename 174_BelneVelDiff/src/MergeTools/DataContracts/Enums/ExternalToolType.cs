using BelneVel.CoreUtil.Attributes;
using BelneVel.Diff.Properties;

namespace BelneVel.Diff.MergeTools.DataContracts.Enums
{
    /// <summary>
    /// Enum type regarding the external tool use.
    /// </summary>
    public enum ExternalToolType
    {
        /// <summary>
        /// Compare enum type.
        /// </summary>
        [LocalizedDescription("CompareOptionDisplayName", typeof(Resources))]
        Compare = 0,

        /// <summary>
        /// Merge enum type.
        /// </summary>
        [LocalizedDescription("MergeOptionDisplayName", typeof(Resources))]
        Merge = 1,

        /// <summary>
        /// Text editors enum type.
        /// </summary>
        [LocalizedDescription("ToolsOptionDisplayName", typeof(Resources))]
        TextEditors = 2,
    }
}
