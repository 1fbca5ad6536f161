/*
 * Holds one catalog entry's descriptive data and its place in a category tree. The providers shown
 * fill it from XML elements or from folder names, and identifier lookups match against its three
 * trafo names.
 */
using System;
using System.Diagnostics;
using Landalia.MachineConfig.Io;

namespace Landalia.MachineConfig
{
    [DebuggerDisplay("{TrafoName}, {DisplayName}")]
    public class ProductInformation
    {
        public string ArticleNumber { get; set; }
        public int? AxesCount { get; set; }
        public string Category { get; set; }
        public string DisplayName { get; set; }
        /// <summary>
        /// May hold several environments combined with bitwise OR, as built by
        /// RobotInformationProvider.GetEnvironment.
        /// </summary>
        public KinematicEnvironment Environment { get; set; }
        public string Family { get; set; }
        public IFileInfo Image { get; set; }
        public string KinematicType { get; set; }
        public int? NumberOfAxesControlled { get; set; }
        public string Option { get; set; }
        public string OptionGroup { get; set; }
        /// <summary>
        /// Category-tree location joined with the platform separator, e.g. "Linear Units\Series
        /// A\Family B"; left null when RobotInformationProvider finds no category.
        /// </summary>
        public string Path { get; set; }
        public double? Payload { get; set; }
        public double? Range { get; set; }
        public double? Reach { get; set; }
        public string Series { get; set; }
        public string TrafoNameKrc2 { get; set; }
        public string TrafoNameKrc4 { get; set; }
        public string TrafoNameKrc5 { get; set; }
        public double? Weight { get; set; }

        /// <summary>
        /// True if the candidate equals any of the three controller-specific trafo names, ignoring
        /// case and culture. By string.Equals, a null candidate matches any name that is itself
        /// null.
        /// </summary>
        public bool HasTrafoName(string candidate)
        {
            return
                string.Equals(TrafoNameKrc2, candidate, StringComparison.InvariantCultureIgnoreCase) ||
                string.Equals(TrafoNameKrc4, candidate, StringComparison.InvariantCultureIgnoreCase) ||
                string.Equals(TrafoNameKrc5, candidate, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
