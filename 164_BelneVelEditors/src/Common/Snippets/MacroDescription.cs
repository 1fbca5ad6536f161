/*
 * Holds the content of one snippet macro together with its occurrence and whether it runs on
 * insertion or on completion. MacroExecutionHandler selects descriptions by Type and uses each
 * instance as a cache key.
 */
using System.Diagnostics;

namespace BelneVel.Editors.Common.Snippets
{
    /// <summary>
    /// Describes a macro.
    /// </summary>
    [DebuggerDisplay("{Type} => {MacroStart}")]
    public class MacroDescription
    {
        #region Non-public members

        private string MacroStart
        {
            get
            {
                // Debugger preview of the content. Up to 21 characters are shown whole, and longer
                // content is cut to its first 20. For example, 30 characters show as 20 and 21
                // show as 21.
                return (MacroContent.Length > 21 ? MacroContent.Substring(0, 20) : MacroContent);
            }
        }

        #endregion

        /// <summary>
        /// Creates a macro description.
        /// </summary>
        public MacroDescription(string macroContent)
            : this(-1, macroContent)
        {
        }

        /// <summary>
        /// Creates a macro description.
        /// </summary>
        public MacroDescription(int occurrence, string macroContent)
        {
            // The one-argument constructor passes -1 here. Type is set by neither constructor, so
            // it keeps the enum's default value until it is assigned.
            Occurrence = occurrence;
            MacroContent = macroContent;
        }

        /// <summary>
        /// Gets or sets the macro content.
        /// </summary>
        public string MacroContent { get; set; }

        /// <summary>
        /// Gets or sets the macro occurrence.
        /// </summary>
        public int Occurrence { get; set; }

        /// <summary>
        /// Gets or sets the macro type.
        /// </summary>
        public MacroType Type { get; set; }
    }
}
