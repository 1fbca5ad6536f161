using System;

namespace BelneVel.AtomsServices.OptionHandling.DependencyNode.Helper
{
    /// <summary>
    /// The types of dependency nodes.
    /// </summary>
    [Flags]
    public enum DependencyNodeType
    {
        /// <summary>
        /// Invalid node.
        /// </summary>
        Invalid = 1,

        /// <summary>
        /// Common node.
        /// </summary>
        Common = 2,

        /// <summary>
        /// Platform node.
        /// </summary>
        Platform = 4,

        /// <summary>
        /// Option node.
        /// </summary>
        Option = 8,

        /// <summary>
        /// A plain version folder: no dependency node marker in its name.
        /// </summary>
        VersionNode = Common
    }
}
