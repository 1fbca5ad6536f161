using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Common.OptionPackage.SchemaUpdate.FileManipulationUpdate
{
    /// <summary>
    /// This class contains information from the parse process.
    /// </summary>
    public class FileManipulationParseResult
    {
        /// <summary>
        /// The lists are created here and have private setters, so callers add to them and never
        /// see null.
        /// </summary>
        internal FileManipulationParseResult()
        {
            // The orphan files to be deleted
            this.FilesToDelete = new List<string>();

            // The error messages returned by the parse process.
            this.ErrorMessages = new List<string>();

            // The parsed line comments
            this.ParsedLineComments = new List<string>();
        }

        /// <summary>
        /// Gets or sets the action file directory.
        /// </summary>
        /// <value>
        /// The action file directory.
        /// </value>
        public string ActionFileDirectory { get; set; }

        /// <summary>
        /// Gets or sets the parsed result.
        /// </summary>
        /// <value>
        /// The atom service file manipulation.
        /// </value>
        public BelneVel.AtomsServices.Interfaces.FileManipulation.FileManipulation FileManipulation { get; set; }

        /// <summary>
        /// Gets the orphans files to be deleted.
        /// </summary>
        /// <value>
        /// The files to delete.
        /// </value>
        public List<string> FilesToDelete { get; private set; }

        /// <summary>
        /// Gets or sets the parsed line.
        /// </summary>
        /// <value>
        /// The parsed line.
        /// </value>
        public string ParsedLine { get; set; }

        /// <summary>
        /// Gets the parsed line comments.
        /// </summary>
        /// <value>
        /// The parsed line comments.
        /// </value>
        public List<string> ParsedLineComments { get; private set; }

        /// <summary>
        /// Gets or sets the ini file path.
        /// </summary>
        /// <value>
        /// The ini file path.
        /// </value>
        public string IniFilePath { get; set; }

        /// <summary>
        /// Gets the errors that occurs during the parse process.
        /// </summary>
        /// <value>
        /// The error messages.
        /// </value>
        public IList<string> ErrorMessages { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the this instance has errors.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has errors; otherwise, <c>false</c>.
        /// </value>
        public bool HasErrors
        {
            get
            {
                // True as soon as any validation has added a message; no error count is kept
                // anywhere else.
                return this.ErrorMessages.Any();
            }
        }
    }
}
