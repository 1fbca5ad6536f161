// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
namespace ICSharpCode.AvalonEdit.Search
{
    /// <summary>The texts the search panel shows; derived classes replace them.</summary>
    public class Localization
    {
        public virtual string MatchCaseText => "Match case";

        public virtual string MatchWholeWordsText => "Match whole words";

        public virtual string UseRegexText => "Use regular expressions";

        public virtual string FindNextText => "Find next (F3)";

        public virtual string FindPreviousText => "Find previous (Shift+F3)";

        public virtual string ErrorText => "Error: ";

        public virtual string NoMatchesFoundText => "No matches found!";
    }
}
