using BelneVel.AtomsServices.Interfaces.GoTo;
using BelneVel.EditorsAdapter.Properties;

namespace BelneVel.EditorsAdapter.GoToProviders
{
    /// <summary>
    /// Implementation of IDynamicGotoTarget for line numbers
    /// </summary>
    public class LineNumberGotoTarget : IDynamicGotoTarget
    {
        /// <summary>
        /// Gets the text displayed in AutoComplete popup.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the text which has to be typed for displaying of this target.
        /// </summary>
        public string FilterText
        {
            // Never null, so filtering against an empty query still works.
            get { return LineNumber ?? string.Empty; }
        }

        /// <summary>
        /// Gets the icon displayed in the GoTo window for this target.
        /// </summary>
        /// <value>
        /// The icon.
        /// </value>
        public object Icon
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the priority of this goto target.
        /// </summary>
        /// <value>
        /// The priority.
        /// </value>
        public double Priority
        {
            // Fixed high priority, meant to rank the line entry above model targets.
            get { return 1000; }
        }

        /// <summary>
        /// Gets the subtitle which is displayed in GoToOverlay.
        /// </summary>
        /// <value>
        /// The sub title.
        /// </value>
        public string SubTitle
        {
            get { return string.Format(Resources.LineSubTitle, LineNumber); }
        }

        /// <summary>
        /// Gets the text which identifies this target.
        /// </summary>
        public string Title
        {
            get { return string.Format(Resources.Line, LineNumber); }
        }

        /// <summary>
        /// Handles the query changes.
        /// </summary>
        /// <param name="query">The query.</param>
        public void QueryChanges(string query)
        {
            int number;
            if (query != null && int.TryParse(query, out number))
            {
                // The raw query text is kept, so " 12" passes TryParse and its spaces show in the
                // title.
                LineNumber = query;
            }
            else
            {
                // Non-numeric input clears the number, leaving an empty filter text and title
                // argument.
                LineNumber = string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the line number which is the target.
        /// </summary>
        /// <value>
        /// The line number.
        /// </value>
        public string LineNumber { get; set; }
    }
}
