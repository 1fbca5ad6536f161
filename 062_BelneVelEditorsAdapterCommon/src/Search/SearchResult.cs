namespace BelneVel.EditorsAdapter.Common.Search
{
    using System;

    using BelneVel.AtomsServices.Interfaces.Search;
    using BelneVel.AtomsServices.Interfaces.TextEditor;

    public class SearchResult : ISearchResult
    {
        private TextEditorJumpUri editorJumpUri;

        public int Column { get; set; }

        /// <summary>
        /// Gets or sets the found text
        /// </summary>
        public string FoundText { get; set; }

        /// <summary>
        /// Gets or sets the line content.
        /// </summary>
        public string FullText { get; set; }

        public string ReplaceText { get; set; }

        /// <summary>
        /// The GERDA URI which navigates to the search result.
        /// </summary>
        public Uri JumpUri
        {
            get
            {
                if (this.editorJumpUri == null)
                {
                    return null;
                }

                if (this.Replace)
                {
                    // In replace mode a replace URI is built on each read. A null ReplaceText
                    // counts as an empty replacement.
                    return this.editorJumpUri.MakeReplaceUri(this.ReplaceText ?? string.Empty);
                }

                return this.editorJumpUri;
            }

            set
            {
                // Only TextEditorJumpUri values are stored. Any other Uri, and null, is ignored
                // and leaves the previous value in place.
                var jumpUri = value as TextEditorJumpUri;
                if (jumpUri != null)
                {
                    this.editorJumpUri = jumpUri;
                }
            }
        }

        /// <summary>
        /// Gets or sets the display path
        /// </summary>
        public string DisplayPath { get; set; }

        /// <summary>
        /// Gets or sets the line in the editor document
        /// </summary>
        /// <value>
        /// The line.
        /// </value>
        public int Line { get; set; }

        /// <summary>
        /// Returns true, if the JumpUri must be used to navigate
        /// </summary>
        public virtual bool MustUseJumpUri
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the original offset of the result, regardless of replacements.
        /// </summary>
        /// <value>
        /// The original offset.
        /// </value>
        public int Offset { get; set; }

        public bool Replace { get; set; }

        /// <summary>
        /// Gets or sets the search text.
        /// </summary>
        public string SearchText { get; set; }

        public object Tag { get; set; }

        public void ShowResult()
        {
            // is not supported.
        }
    }
}
