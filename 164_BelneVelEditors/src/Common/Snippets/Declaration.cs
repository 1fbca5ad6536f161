using System.Collections.Generic;

namespace BelneVel.Editors.Common.Snippets
{
    /// <summary>
    /// A placeholder declared by a snippet: its id as it stands in the code (e.g. "$name$"), the
    /// default text, a tooltip, which occurrence the user edits and the macros run on it.
    /// </summary>
    public abstract class Declaration
    {
        private readonly List<MacroDescription> macros = new List<MacroDescription>();

        /// <summary>
        /// The placeholder as it stands in the snippet code.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The text put in place of the placeholder.
        /// </summary>
        public string Default { get; set; }

        /// <summary>
        /// The hint shown for the placeholder.
        /// </summary>
        public string ToolTip { get; set; }

        /// <summary>
        /// The occurrence of the placeholder the user edits; the others follow it.
        /// </summary>
        public int EditableOccurance { get; set; }

        /// <summary>
        /// The macros run on the placeholder's occurrences.
        /// </summary>
        public IList<MacroDescription> Macros => this.macros;
    }
}
