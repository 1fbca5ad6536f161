using System.Collections.Generic;


namespace BelneVel.Common.OptionPackage.Contracts.AdditionalFeatures
{
    /// <summary>
    /// Represents a section to be changed.
    /// </summary>
    public class Section
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Section"/> class.
        /// </summary>
        public Section()
        {
            // Lines has a private setter, so this list is the only one and must be created here
            // for callers to add to.
            Lines = new List<Line>();
        }

        /// <summary>
        /// Gets the lines.
        /// </summary>
        /// <value>The lines.</value>
        public IList<Line> Lines { get; private set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }
    }
}
