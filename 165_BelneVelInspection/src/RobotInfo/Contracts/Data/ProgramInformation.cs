using System.Collections.Generic;

namespace BelneVel.Inspection.RobotInfo.Contracts.Data
{
    /// <summary>
    /// Class that represents program information.
    /// </summary>
    public class ProgramInformation
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgramInformation" /> class.
        /// </summary>
        public ProgramInformation()
        {
            // Parents starts out empty, so a program with no callers has an empty list rather than
            // null; the setter is public, so a caller can still assign null.
            Parents = new List<ProgramInformation>();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        ///     Gets the name.
        /// </summary>
        /// <value> The name. </value>
        public string Name { get; set; }

        /// <summary>
        ///     Gets the comment.
        /// </summary>
        /// <value> The comment. </value>
        public string Comment { get; set; }

        /// <summary>
        ///     Gets the parents.
        /// </summary>
        /// <value> The parents. </value>
        public List<ProgramInformation> Parents { get; set; }

        #endregion Properties
    }

    /// <summary>
    /// Container class for program information.
    /// </summary>
    public class ProgramInformationContainer
    {
        /// <summary>
        /// Gets or sets the used main programs.
        /// </summary>
        /// <value>
        /// The used main programs.
        /// </value>
        public List<ProgramInformation> UsedMainPrograms { get; set; }

        /// <summary>
        /// Gets or sets the used sub programs.
        /// </summary>
        /// <value>
        /// The used sub programs.
        /// </value>
        public List<ProgramInformation> UsedSubPrograms { get; set; }
    }
}
