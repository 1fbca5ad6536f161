/*
 * Code-behind for a tooltip showing a snippet's title, author, description and shortcuts. The
 * control is its own DataContext, so its XAML binds to the read-only properties below. Each
 * property reads the snippet header on every access.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows.Controls;

namespace BelneVel.Editors.Common.Snippets
{
    /// <summary>
    /// Zeigt Informationen zu Snippets in <see cref="SnippetToolTip"/>.
    /// </summary>
    public partial class SnippetToolTip : UserControl
    {
        private readonly SnippetInfo snippetInfo;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="SnippetToolTip"/> Klasse.
        /// </summary>
        /// <param name="snippetInfo">Die anzuzeigenden Snippet-Informationen.</param>
        public SnippetToolTip(SnippetInfo snippetInfo)
        {
            // Stored before InitializeComponent, so the header is reachable by the time any
            // binding reads the properties.
            this.snippetInfo = snippetInfo;

            InitializeComponent();

            this.DataContext = this;
        }

        /// <summary>
        /// Gets author name.
        /// </summary>
        public string Author => this.snippetInfo.Header.Author;
        
        /// <summary>
        /// Gets description.
        /// </summary>
        public string Description => this.snippetInfo.Header.Description;

        /// <summary>
        /// Gets shortcut.
        /// </summary>
        public string Shortcuts => this.BuildString(this.snippetInfo.Header.Shortcuts);

        /// <summary>
        /// Gets title.
        /// </summary>
        public string Title => this.snippetInfo.Header.Title;

        /// <summary>
        /// Appends "; " after each shortcut and then drops only the final space, so ["for", "fori"]
        /// becomes "for; fori;" and an empty list gives an empty string.
        /// </summary>
        private string BuildString(IEnumerable<string> ar)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string s in ar)
            {
                sb.Append(s);
                sb.Append("; ");
            }
            if (sb.Length > 0)
            {
                sb.Remove(sb.Length - 1, 1);
            }
            return sb.ToString();
        }
    }
}
