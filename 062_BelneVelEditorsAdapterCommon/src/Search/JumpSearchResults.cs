namespace BelneVel.EditorsAdapter.Common.Search
{
    using BelneVel.AtomsServices.Interfaces.TextEditor;

    public class JumpSearchResults : SearchResult
    {
        public JumpSearchResults(TextEditorJumpUri uri)
        {
            this.JumpUri = uri;
            // Line and column are copied from the URI, which uses 1-based columns as built by the
            // search provider.
            this.Line = uri.Line;
            this.Column = uri.Column;
        }

        /// <summary>
        /// Returns true, if the JumpUri must be used to navigate
        /// </summary>
        public override bool MustUseJumpUri
        {
            get
            {
                return true;
            }
        }
    }
}
