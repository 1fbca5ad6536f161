namespace BelneVel.Diff.MergeTools.DataContracts {
    using System.Collections.Generic;
    using Syritia.Components;

    /// <summary>
    /// Configuration section holding the list of external tools.
    /// </summary>
    public class ExternalToolConfiguration : SyritiaComponentConfiguration {
        /// <summary>
        /// Repesents the standard section name
        /// </summary>
        public const string SectionName = "BelneVel.Diff";

        /// <summary>
        /// The external merge tools
        /// </summary>
        public List<ExternalTool> ExternalTools { get; set; }
    }
}
