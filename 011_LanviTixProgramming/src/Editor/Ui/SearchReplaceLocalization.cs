/*
 * Supplies the AvalonEdit search panel with texts read from the project resources: the overridden
 * members replace the library's built-in strings, and the extra plain properties carry
 * replace-related texts.
 */
using ICSharpCode.AvalonEdit.Search;
using LanviTix.Programming.Properties;

namespace LanviTix.Programming.Editor.Ui
{
    /// <summary>
    /// Dynamically customize search and replace panel texts via the resource files
    /// </summary>
    internal class SearchReplaceLocalization : Localization
    {
        public override string ErrorText => Resources.ErrorText;
        public override string FindNextText => Resources.FindNextText;
        public override string FindPreviousText => Resources.FindPreviousText;
        public override string MatchCaseText => Resources.MatchCaseText;
        public override string MatchWholeWordsText => Resources.MatchWholeWordsText;
        public override string NoMatchesFoundText => Resources.NoMatchesFoundText;
        /// <summary>
        /// These are not overrides, so callers holding only a base Localization reference cannot
        /// reach them; they must use a SearchReplaceLocalization reference.
        /// </summary>
        public string ReplaceAllText => Resources.ReplaceAllText;
        public string ReplaceNextText => Resources.ReplaceNextText;
        public string SearchWatermarkText => Resources.SearchWatermarkText;
        public string ReplaceWatermarkText => Resources.ReplaceWatermarkText;
        public string ToggleReplaceModeText => Resources.ToggleReplaceModeText;
        public override string UseRegexText => Resources.UseRegexText;
    }
}
