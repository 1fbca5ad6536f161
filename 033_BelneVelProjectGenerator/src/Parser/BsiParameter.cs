using System.Collections.Generic;

namespace BelneVel.ProjectGenerator.Parser
{
    /// <summary>
    /// Parameter which is read out of an assembly inspector (BSI) file.
    /// </summary>
    public class BsiParameter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BsiParameter"/> class.
        /// </summary>
        public BsiParameter()
        {
            // Both collections are created here, so parsers can add to them without null checks.
            this.PartsList = new List<PartsListItem>();
            this.Header = new BsiHeader();
        }

        /// <summary>
        /// Gets the collection of BSIHeader
        /// </summary>
        public BsiHeader Header { get; private set; }

        /// <summary>
        /// Gets the collection of PartsListItems
        /// </summary>
        public IList<PartsListItem> PartsList { get; private set; }
    }
}
