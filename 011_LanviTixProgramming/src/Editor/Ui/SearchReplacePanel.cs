/*
 * Shows a search bar over an AvalonEdit text area and keeps one list of matches, held by the
 * background renderer, which drawing, navigation and replacement all read. Install must run first:
 * it builds the panel, binds Ctrl+F, Alt+R and Alt+A, and hooks F3 and Escape. Every command calls
 * UpdateResults before it uses the list, and that call reruns the regex over the whole document
 * text. While the panel is closed the list stays empty. Option changes go through SetOption, which
 * refreshes the marks and raises SearchOptionsChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Search;

namespace LanviTix.Programming.Editor.Ui
{
    /// <summary>
    /// The search and replace panel of the KRL file editors: it is shown above the text area (Ctrl+F),
    /// marks every match, moves the selection to the next or previous match (F3, Shift+F3) and replaces
    /// the next or all matches (<see cref="SearchCommandsEx"/>).
    /// </summary>
    public class SearchReplacePanel : Control
    {
        private readonly TextArea textArea;
        private readonly SearchReplaceResultBackgroundRenderer renderer = new SearchReplaceResultBackgroundRenderer();
        /// <summary>
        /// Non-null exactly while the panel is open; IsOpen and the search in UpdateResults depend
        /// on it.
        /// </summary>
        private SearchReplacePanelAdorner adorner;
        private string searchPattern = string.Empty;
        private bool matchCase;
        private bool wholeWords;
        private bool useRegex;

        /// <summary>
        /// Private, so a panel only comes from Install, which also wires it to its text area.
        /// </summary>
        private SearchReplacePanel(TextArea textArea)
        {
            this.textArea = textArea;
            this.Localization = new SearchReplaceLocalization();
        }

        /// <summary>
        /// Raised when the pattern or an option changes.
        /// </summary>
        public event EventHandler<SearchOptionsChangedEventArgs> SearchOptionsChanged;

        /// <summary>
        /// The texts the panel shows.
        /// </summary>
        public ICSharpCode.AvalonEdit.Search.Localization Localization { get; set; }

        public string SearchPattern
        {
            get => this.searchPattern;
            // Null is stored as the empty string, which finds no matches; assigning null over an
            // empty pattern is no change and raises nothing.
            set => this.SetOption(ref this.searchPattern, value ?? string.Empty);
        }

        /// <summary>
        /// Set directly, not through SetOption, so a change neither refreshes the marks nor raises
        /// SearchOptionsChanged; it is read only when a replacement is made.
        /// </summary>
        public string ReplacePattern { get; set; } = string.Empty;

        public bool MatchCase
        {
            get => this.matchCase;
            set => this.SetOption(ref this.matchCase, value);
        }

        public bool WholeWords
        {
            get => this.wholeWords;
            set => this.SetOption(ref this.wholeWords, value);
        }

        public bool UseRegex
        {
            get => this.useRegex;
            set => this.SetOption(ref this.useRegex, value);
        }

        /// <summary>
        /// Whether the panel is shown.
        /// </summary>
        public bool IsOpen => this.adorner != null;

        /// <summary>
        /// The matches of the current pattern in the document.
        /// </summary>
        public IReadOnlyList<ISearchResult> Results => this.renderer.CurrentResults;

        /// <summary>
        /// Creates the panel for the text area and binds its commands there.
        /// </summary>
        public static SearchReplacePanel Install(TextArea textArea)
        {
            if (textArea == null)
            {
                throw new ArgumentNullException(nameof(textArea));
            }

            var panel = new SearchReplacePanel(textArea);
            textArea.CommandBindings.Add(new CommandBinding(ApplicationCommands.Find, (s, e) => panel.Open()));
            // The replace commands are enabled only while the panel is open; Find opens the panel,
            // or just refreshes it if it is already open.
            textArea.CommandBindings.Add(new CommandBinding(SearchCommandsEx.ReplaceNext, (s, e) => panel.ReplaceNext(), (s, e) => e.CanExecute = panel.IsOpen));
            textArea.CommandBindings.Add(new CommandBinding(SearchCommandsEx.ReplaceAll, (s, e) => panel.ReplaceAll(), (s, e) => e.CanExecute = panel.IsOpen));
            textArea.InputBindings.Add(new KeyBinding(ApplicationCommands.Find, Key.F, ModifierKeys.Control));
            textArea.InputBindings.Add(new KeyBinding(SearchCommandsEx.ReplaceNext, Key.R, ModifierKeys.Alt));
            textArea.InputBindings.Add(new KeyBinding(SearchCommandsEx.ReplaceAll, Key.A, ModifierKeys.Alt));
            // F3 and Escape go through the preview handler instead of key bindings, so they act
            // before the text area processes the key.
            textArea.PreviewKeyDown += panel.OnTextAreaPreviewKeyDown;
            // TextArea.DocumentChanged reports that another document was attached, not that text
            // was edited; edits are picked up by the UpdateResults call that each command makes.
            textArea.DocumentChanged += (s, e) => panel.UpdateResults();
            return panel;
        }

        /// <summary>
        /// Shows the panel above the text area and marks the matches.
        /// </summary>
        public void Open()
        {
            if (this.adorner == null)
            {
                this.adorner = new SearchReplacePanelAdorner(this.textArea, this);
                AdornerLayer.GetAdornerLayer(this.textArea)?.Add(this.adorner);
                this.textArea.TextView.BackgroundRenderers.Add(this.renderer);
            }

            this.UpdateResults();
        }

        /// <summary>
        /// Hides the panel and its marks.
        /// </summary>
        public void Close()
        {
            if (this.adorner == null)
            {
                return;
            }

            AdornerLayer.GetAdornerLayer(this.textArea)?.Remove(this.adorner);
            this.textArea.TextView.BackgroundRenderers.Remove(this.renderer);
            this.adorner = null;
            // Clearing leaves Results empty once the panel is closed, and the redraw erases the
            // old marks.
            this.renderer.CurrentResults.Clear();
            this.textArea.TextView.Redraw();
            this.textArea.Focus();
        }

        /// <summary>
        /// Selects the first match after the caret (the first one of the document after the last).
        /// </summary>
        public ISearchResult FindNext()
        {
            this.UpdateResults();
            int caret = this.textArea.Caret.Offset;
            // Results are in document order, so the first one at or after the caret is the next
            // match: with matches at 5 and 20, caret 12 gives 20 and caret 25 wraps to 5. Select
            // leaves the caret at the match end, so an adjacent match is found next.
            var result = this.renderer.CurrentResults.FirstOrDefault(r => r.Offset >= caret) ?? this.renderer.CurrentResults.FirstOrDefault();
            this.Select(result);
            return result;
        }

        /// <summary>
        /// Selects the last match before the selection (the last one of the document before the first).
        /// </summary>
        public ISearchResult FindPrevious()
        {
            this.UpdateResults();
            int start = this.textArea.Selection.IsEmpty ? this.textArea.Caret.Offset : this.textArea.Selection.SurroundingSegment.Offset;
            // With a selection, a match must end before the selection start; with only a caret, it
            // may end exactly at the caret. With matches [5,8) and [20,23) and [20,23) selected,
            // the result is [5,8); a caret at 6 wraps to [20,23).
            var result = this.renderer.CurrentResults.LastOrDefault(r => r.EndOffset < start + (this.textArea.Selection.IsEmpty ? 1 : 0) && r.Offset < start) ?? this.renderer.CurrentResults.LastOrDefault();
            this.Select(result);
            return result;
        }

        /// <summary>
        /// Replaces the selected match (or the next one) and selects the match after it.
        /// </summary>
        public void ReplaceNext()
        {
            var document = this.textArea.Document;
            // Does nothing when there is no document or when the read-only section provider
            // refuses an insert at the caret.
            if (document == null || this.textArea.ReadOnlySectionProvider?.CanInsert(this.textArea.Caret.Offset) == false)
            {
                return;
            }

            this.UpdateResults();
            var selection = this.textArea.Selection.IsEmpty ? null : this.textArea.Selection.SurroundingSegment;
            // Only a selection covering a match exactly counts, so the first Alt+R after typing a
            // pattern selects a match and the second one replaces it.
            var result = selection == null ? null : this.renderer.CurrentResults.FirstOrDefault(r => r.Offset == selection.Offset && r.Length == selection.Length);
            if (result == null)
            {
                this.FindNext();
                return;
            }

            document.Replace(result.Offset, result.Length, this.GetReplacement(result));
            // FindNext reruns the search on the changed text before it chooses the next match.
            this.FindNext();
        }

        /// <summary>
        /// Replaces every match in one undo step.
        /// </summary>
        public void ReplaceAll()
        {
            var document = this.textArea.Document;
            if (document == null)
            {
                return;
            }

            this.UpdateResults();
            document.BeginUpdate();
            try
            {
                // Replacing from the last match backwards keeps the earlier offsets valid: with
                // matches at 2 and 10 of length 3 replaced by five characters, working from the
                // front would shift the second match to 12.
                foreach (var result in this.renderer.CurrentResults.OrderByDescending(r => r.Offset).ToList())
                {
                    document.Replace(result.Offset, result.Length, this.GetReplacement(result));
                }
            }
            finally
            {
                // In finally, so the update group is closed even if a Replace throws.
                document.EndUpdate();
            }

            this.UpdateResults();
        }

        /// <summary>
        /// Finds the matches of the pattern with the current options; an invalid regular expression finds none.
        /// </summary>
        public static IEnumerable<Match> FindMatches(string text, string pattern, bool matchCase, bool wholeWords, bool useRegex)
        {
            // Empty text or an empty pattern yields no matches, without building a regex.
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(pattern))
            {
                return Enumerable.Empty<Match>();
            }

            Regex regex = CreateRegex(pattern, matchCase, wholeWords, useRegex);
            if (regex == null)
            {
                return Enumerable.Empty<Match>();
            }

            // Zero-length matches are dropped; a regex such as a* would otherwise match an empty
            // string at every position.
            return regex.Matches(text).Cast<Match>().Where(m => m.Length > 0);
        }

        private static Regex CreateRegex(string pattern, bool matchCase, bool wholeWords, bool useRegex)
        {
            // Without regex mode the pattern is escaped, so a.b matches only the literal text a.b.
            string expression = useRegex ? pattern : Regex.Escape(pattern);
            if (wholeWords)
            {
                // The \b on both sides requires a word boundary before the first and after the
                // last character, so cat no longer matches inside concat.
                expression = "\\b" + expression + "\\b";
            }

            try
            {
                // Multiline lets ^ and $ match at every line start and end instead of only at the
                // ends of the text.
                return new Regex(expression, (matchCase ? RegexOptions.None : RegexOptions.IgnoreCase) | RegexOptions.Multiline);
            }
            catch (ArgumentException)
            {
                // An invalid pattern, such as an unbalanced (, throws ArgumentException; the null
                // returned here becomes no matches in FindMatches.
                return null;
            }
        }

        private string GetReplacement(ISearchResult result)
        {
            // Outside regex mode the replacement text is inserted literally, so $1 stays $1; in
            // regex mode Match.Result expands references such as $1 and ${name} against the stored
            // match.
            if (!this.UseRegex || !(result is SearchResult match))
            {
                return this.ReplacePattern;
            }

            return match.Match.Result(this.ReplacePattern);
        }

        private void UpdateResults()
        {
            // The list is cleared first so that a closed panel or a missing document leaves no
            // marks; the redraw at the end always runs.
            this.renderer.CurrentResults.Clear();
            var document = this.textArea.Document;
            if (document != null && this.IsOpen)
            {
                this.renderer.CurrentResults.AddRange(FindMatches(document.Text, this.SearchPattern, this.MatchCase, this.WholeWords, this.UseRegex).Select(m => (ISearchResult)new SearchResult(m)));
            }

            this.textArea.TextView.Redraw();
        }

        private void Select(ISearchResult result)
        {
            if (result == null)
            {
                return;
            }

            this.textArea.Selection = ICSharpCode.AvalonEdit.Editing.Selection.Create(this.textArea, result.Offset, result.EndOffset);
            // FindNext starts from this caret position, while FindPrevious starts from the
            // selection start.
            this.textArea.Caret.Offset = result.EndOffset;
        }

        private void SetOption<T>(ref T field, T value)
        {
            // An equal value returns early, so setting MatchCase to true twice refreshes the marks
            // and raises the event only once.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }

            field = value;
            this.UpdateResults();
            this.SearchOptionsChanged?.Invoke(this, new SearchOptionsChangedEventArgs(this.SearchPattern, this.MatchCase, this.UseRegex, this.WholeWords));
        }

        private void OnTextAreaPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F3)
            {
                // F3 is handled even while the panel is closed; UpdateResults then finds nothing
                // and no text is selected.
                if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
                {
                    this.FindPrevious();
                }
                else
                {
                    this.FindNext();
                }

                e.Handled = true;
            }
            else if (e.Key == Key.Escape && this.IsOpen)
            {
                this.Close();
                e.Handled = true;
            }
        }

        /// <summary>
        /// One match of the pattern in the document.
        /// </summary>
        private sealed class SearchResult : TextSegment, ISearchResult
        {
            /// <summary>
            /// TextSegment carries the document offsets the renderer draws, and the Match is kept
            /// so that GetReplacement can expand groups.
            /// </summary>
            public SearchResult(Match match)
            {
                this.Match = match;
                this.StartOffset = match.Index;
                this.Length = match.Length;
            }

            public Match Match { get; }
        }
    }
}
