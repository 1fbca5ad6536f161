/*
 * Shows Text through a TextBlock named PART_TEXT from the control's template and marks parts of it
 * with separate brushes and font settings. Property changes invalidate the visual, so OnRender
 * runs again and rebuilds that TextBlock's content. OnRender picks one of three paths by
 * HighlightingMode: a fixed index and length, each match of SearchText, or the earliest and
 * longest match among SearchText and SearchTerms, found through GetSearchStrings,
 * GetNextSearchString and GetRuns. Each path shows plain text when highlighting is off or there is
 * nothing valid to mark, and otherwise builds Runs with GenerateRun.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace BelneVel.Controls.HighlightingTextBlock
{
    using TextBlock = System.Windows.Controls.TextBlock;

    public class HighlightingTextBlock : Control
    {
        public static readonly DependencyProperty HighlightBackgroundProperty;
        public static readonly DependencyProperty HighlightFontStyleProperty;
        public static readonly DependencyProperty HighlightFontWeightProperty;
        public static readonly DependencyProperty HighlightForegroundProperty;
        public static readonly DependencyProperty HighlightingLengthProperty;
        public static readonly DependencyProperty HighlightingModeProperty;
        public static readonly DependencyProperty HighlightingStartIndexProperty;
        public static readonly DependencyProperty IsHighlightProperty;
        public static readonly DependencyProperty IsMatchCaseProperty;
        public static readonly DependencyProperty SearchTermsProperty;
        public static readonly DependencyProperty SearchTextProperty;
        public static readonly DependencyProperty TextProperty;
        public static readonly DependencyProperty TextWrappingProperty;

        /// <summary>
        /// Registers every property once for the type. The defaults are a yellow background and
        /// black foreground for highlights with normal style and weight, start index 0, length
        /// int.MaxValue, highlighting off, case-sensitive matching, no terms, empty search text and
        /// text, and wrapping on.
        /// </summary>
        static HighlightingTextBlock()
        {
            HighlightBackgroundProperty = DependencyProperty.Register("HighlightBackground", typeof(Brush), typeof(HighlightingTextBlock), new UIPropertyMetadata(Brushes.Yellow, UpdateControlCallBack));
            HighlightFontStyleProperty = DependencyProperty.Register("HighlightFontStyle", typeof(FontStyle), typeof(HighlightingTextBlock), new UIPropertyMetadata(FontStyles.Normal, UpdateControlCallBack));
            HighlightFontWeightProperty = DependencyProperty.Register("HighlightFontWeight", typeof(FontWeight), typeof(HighlightingTextBlock), new UIPropertyMetadata(FontWeights.Normal, UpdateControlCallBack));
            HighlightForegroundProperty = DependencyProperty.Register("HighlightForeground", typeof(Brush), typeof(HighlightingTextBlock), new UIPropertyMetadata(Brushes.Black, UpdateControlCallBack));
            // TextWrapping has no change callback, so changing only it does not trigger a
            // re-render.
            HighlightingLengthProperty = DependencyProperty.Register("HighlightingLength", typeof(int), typeof(HighlightingTextBlock), new PropertyMetadata(int.MaxValue, UpdateControlCallBack));
            HighlightingModeProperty = DependencyProperty.Register("HighlightingMode", typeof(HighlightingMode), typeof(HighlightingTextBlock), new PropertyMetadata(HighlightingMode.ByText, UpdateControlCallBack));
            HighlightingStartIndexProperty = DependencyProperty.Register(nameof(HighlightingStartIndex), typeof(int), typeof(HighlightingTextBlock), new UIPropertyMetadata(0, UpdateControlCallBack));
            IsHighlightProperty = DependencyProperty.Register(nameof(IsHighlight), typeof(bool), typeof(HighlightingTextBlock), new UIPropertyMetadata(false, UpdateControlCallBack));
            IsMatchCaseProperty = DependencyProperty.Register(nameof(IsMatchCase), typeof(bool), typeof(HighlightingTextBlock), new UIPropertyMetadata(true, UpdateControlCallBack));
            SearchTermsProperty = DependencyProperty.Register(nameof(SearchTerms), typeof(IList<string>), typeof(HighlightingTextBlock), new UIPropertyMetadata(null, UpdateControlCallBack));
            SearchTextProperty = DependencyProperty.Register(nameof(SearchText), typeof(string), typeof(HighlightingTextBlock), new UIPropertyMetadata(string.Empty, UpdateControlCallBack));
            TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(HighlightingTextBlock), new UIPropertyMetadata(string.Empty, UpdateControlCallBack));
            TextWrappingProperty = DependencyProperty.Register(nameof(TextWrapping), typeof(TextWrapping), typeof(HighlightingTextBlock), new UIPropertyMetadata(TextWrapping.Wrap));
            // Makes the control look up its default style, and with it the template that has to
            // supply PART_TEXT, under its own type as key instead of Control's.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HighlightingTextBlock), new FrameworkPropertyMetadata(typeof(HighlightingTextBlock)));
        }

        public HighlightingTextBlock()
        {
            // Stops the control from taking keyboard focus.
            Focusable = false;
        }

        public Brush HighlightBackground
        {
            get { return (Brush)GetValue(HighlightBackgroundProperty); }
            set { SetValue(HighlightBackgroundProperty, value); }
        }

        public FontStyle HighlightFontStyle
        {
            get { return (FontStyle)GetValue(HighlightFontStyleProperty); }
            set { SetValue(HighlightFontStyleProperty, value); }
        }

        public FontWeight HighlightFontWeight
        {
            get { return (FontWeight)GetValue(HighlightFontWeightProperty); }
            set { SetValue(HighlightFontWeightProperty, value); }
        }

        public Brush HighlightForeground
        {
            get { return (Brush)GetValue(HighlightForegroundProperty); }
            set { SetValue(HighlightForegroundProperty, value); }
        }

        /// <summary>
        /// Used only in ByLocation mode. Because the default is int.MaxValue, RenderByLocation
        /// shows plain text until a length is set that fits after HighlightingStartIndex. For Text
        /// "Pressure" with start 2, the length must be at most 6.
        /// </summary>
        public int HighlightingLength
        {
            get
            {
                return (int)GetValue(HighlightingLengthProperty);
            }
            set
            {
                SetValue(HighlightingLengthProperty, value);
            }
        }

        public HighlightingMode HighlightingMode
        {
            get { return (HighlightingMode)GetValue(HighlightingModeProperty); }
            set { SetValue(HighlightingModeProperty, value); }
        }

        /// <summary>
        /// Zero-based start of the ByLocation highlight; a value greater than Text.Length makes
        /// RenderByLocation show plain text.
        /// </summary>
        public int HighlightingStartIndex
        {
            get
            {
                return (int)GetValue(HighlightingStartIndexProperty);
            }
            set
            {
                SetValue(HighlightingStartIndexProperty, value);
            }
        }

        public bool IsHighlight
        {
            get
            {
                return (bool)GetValue(IsHighlightProperty);
            }
            set
            {
                SetValue(IsHighlightProperty, value);
            }
        }

        /// <summary>
        /// When false, both the text and the search strings are lowercased before comparing, while
        /// the Runs still show Text in its own casing.
        /// </summary>
        public bool IsMatchCase
        {
            get { return (bool)GetValue(IsMatchCaseProperty); }
            set { SetValue(IsMatchCaseProperty, value); }
        }

        /// <summary>
        /// Extra strings used only in ByTextOrTerms mode together with SearchText; when null or
        /// empty, SearchText is used alone.
        /// </summary>
        public IList<string> SearchTerms
        {
            get
            {
                return (IList<string>)GetValue(SearchTermsProperty);
            }
            set
            {
                SetValue(SearchTermsProperty, value);
            }
        }

        /// <summary>
        /// Read by the ByText and ByTextOrTerms paths; ByLocation ignores it.
        /// </summary>
        public string SearchText
        {
            get
            {
                return (string)GetValue(SearchTextProperty);
            }
            set
            {
                SetValue(SearchTextProperty, value);
            }
        }

        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        public TextWrapping TextWrapping
        {
            get { return (TextWrapping)GetValue(TextWrappingProperty); }
            set { SetValue(TextWrappingProperty, value); }
        }

        /// <summary>
        /// Returns true for null, for the empty string (the loop never runs) and for strings made
        /// only of whitespace, and false at the first other character: "  " gives true, " a" gives
        /// false.
        /// </summary>
        public static bool IsNullOrWhiteSpace(string value)
        {
            if (value == null) return true;

            for (int i = 0; i < value.Length; i++)
            {
                if (!char.IsWhiteSpace(value[i])) return false;
            }

            return true;
        }

        /// <summary>
        /// Splits Text into alternating plain and highlighted Runs. Matching is done on
        /// compareText, which is lowercased when IsMatchCase is false, so searchStrings must
        /// already be lowercased then, as GetSearchStrings makes them. The Runs take their
        /// characters from the unchanged Text at the same positions. Matches never overlap, because
        /// each search resumes at the end of the previous match.
        /// </summary>
        internal IEnumerable<Run> GetRuns(IList<string> searchStrings)
        {
            IList<Run> runs = new List<Run>(5);
            string compareText = IsMatchCase ? Text : Text.ToLower();
            string compareString = Text;
            int startPosition = 0;
            while (true)
            {
                // Example: Text "Motor Temp", strings {"temp","mo"}, case ignored. The first pass
                // picks "mo" at 0, which gives no plain Run for the empty gap and a highlighted
                // "Mo"; start becomes 2. The second pass picks "temp" at 6, which gives a plain
                // "tor " and a highlighted "Temp"; start becomes 10. The third pass finds nothing,
                // and the empty remainder adds no Run.
                string searchString = GetNextSearchString(searchStrings, compareText, startPosition);
                if (string.IsNullOrEmpty(searchString))
                    break;
                // Repeats the same ordinal search GetNextSearchString made for the chosen string,
                // so this yields the position it found.
                int foundPosition = compareText.IndexOf(searchString, startPosition, System.StringComparison.Ordinal);
                Run nonHighlightedRun = GenerateRun(compareString.Substring(startPosition, foundPosition - startPosition), false);
                AddRun(runs, nonHighlightedRun);
                Run highlightedRun = GenerateRun(compareString.Substring(foundPosition, searchString.Length), true);
                AddRun(runs, highlightedRun);
                startPosition = foundPosition + searchString.Length;
            }

            Run endRun = GenerateRun(compareString.Substring(startPosition), false);
            AddRun(runs, endRun);

            return runs;
        }

        /// <summary>
        /// Gathers SearchText and SearchTerms into one list, keeps only entries with at least one
        /// non-whitespace character, and lowercases them when IsMatchCase is false. If SearchText
        /// is empty and there are no terms, the list is empty. Example: SearchText "Temp" and terms
        /// {"", " ", "Motor"} with case ignored give {"temp", "motor"}.
        /// </summary>
        internal IList<string> GetSearchStrings()
        {
            List<string> searchStrings = new List<string>();
            if (!string.IsNullOrEmpty(SearchText) || (SearchTerms != null && SearchTerms.Any()))
            {
                // SearchText is added even when null or empty; the filter below removes it.
                searchStrings.Add(SearchText);
                if (SearchTerms != null)
                    searchStrings.AddRange(SearchTerms);

                searchStrings = searchStrings
                    .Where(x => !string.IsNullOrEmpty(x) && !IsNullOrWhiteSpace(x))
                    .ToList();

                if (!IsMatchCase) return searchStrings.ConvertAll(x => x.ToLower());

                return searchStrings;
            }

            return searchStrings;
        }

        /// <summary>
        /// Each branch fills PART_TEXT and then calls base.OnRender itself.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            switch (HighlightingMode)
            {
                case HighlightingMode.ByText:
                    RenderByText(drawingContext);
                    break;
                case HighlightingMode.ByLocation:
                    RenderByLocation(drawingContext);
                    break;
                case HighlightingMode.ByTextOrTerms:
                    RenderByTextOrTerms(drawingContext);
                    break;
            }
        }

        /// <summary>
        /// Attached only to this class's own properties, so d is a HighlightingTextBlock here.
        /// </summary>
        private static void UpdateControlCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as HighlightingTextBlock).InvalidateVisual();
        }

        /// <summary>
        /// Both AddRun overloads drop the null that GenerateRun returns for an empty segment, so
        /// empty segments add no Run.
        /// </summary>
        private void AddRun(IList<Run> runs, Run run)
        {
            if (run != null)
                runs.Add(run);
        }

        private void AddRun(TextBlock block, Run run)
        {
            if (run != null)
                block.Inlines.Add(run);
        }

        /// <summary>
        /// Returns null for a null or empty segment. A highlighted Run takes the Highlight brushes,
        /// style and weight, and a plain Run copies the control's Background, Foreground, FontStyle
        /// and FontWeight. Both use the control's FontFamily.
        /// </summary>
        private Run GenerateRun(string searchedString, bool isHighlight)
        {
            if (!string.IsNullOrEmpty(searchedString))
            {
                Run result = new Run(searchedString)
                {
                    Background = isHighlight ? HighlightBackground : Background,
                    Foreground = isHighlight ? HighlightForeground : Foreground,
                    FontFamily = this.FontFamily,
                    FontStyle = isHighlight ? HighlightFontStyle : FontStyle,
                    FontWeight = isHighlight ? HighlightFontWeight : FontWeight,
                };
                return result;
            }

            return null;
        }

        /// <summary>
        /// Picks the string whose next occurrence at or after startPosition comes first, prefers
        /// the longer one when two start at the same place, and returns an empty string when none
        /// occurs. A tie is settled by length in either order: with {"te","temp"} or {"temp","te"}
        /// both found at 6, the result is "temp". A string found earlier wins even if it is
        /// shorter. A null list throws ArgumentNullException.
        /// </summary>
        private string GetNextSearchString(IEnumerable<string> searchStrings, string compareText, int startPosition)
        {
            if (searchStrings == null)
            {
                throw new System.ArgumentNullException("searchStrings");
            }
            string result = string.Empty;
            int foundPosition = -1;
            foreach (string s in searchStrings)
            {
                // Skips empty entries and a repeat of the string already chosen.
                if (!string.IsNullOrEmpty(s) && !s.Equals(result))
                {
                    int currentFoundPosition = compareText.IndexOf(s, startPosition, System.StringComparison.Ordinal);
                    if (currentFoundPosition > -1)
                    {
                        if (currentFoundPosition <= foundPosition || foundPosition < 0)
                        {
                            // Here the match starts no later than the current choice. A strictly
                            // earlier start replaces the choice, and an equal start replaces it
                            // only with a longer string. While foundPosition is still -1, result
                            // is empty, so the first string found is always taken.
                            result = currentFoundPosition < foundPosition || s.Length > result.Length ? s : result;
                            foundPosition = currentFoundPosition;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Highlights the fixed span of HighlightingLength characters starting at
        /// HighlightingStartIndex, with plain Runs before and after it.
        /// </summary>
        private void RenderByLocation(DrawingContext drawingContext)
        {
            TextBlock language = this.Template.FindName("PART_TEXT", this) as TextBlock;
            // Without Text or a PART_TEXT element there is nothing to fill, so only the base
            // rendering runs.
            if (string.IsNullOrEmpty(Text) || language == null)
            {
                base.OnRender(drawingContext);
                return;
            }

            // Assigning Text to the TextBlock replaces any Runs left over from an earlier
            // highlighted render.
            if (!IsHighlight)
            {
                language.Text = Text;
                base.OnRender(drawingContext);
                return;
            }

            language.Inlines.Clear();

            // The span must fit. For "Pressure" (8 characters), start 2 and length 3 pass, because
            // 8 - 2 = 6 is not below 3, and give "Pr", "ess", "ure". Start 6 and length 3 fail,
            // because 2 < 3, and show plain text.
            if (HighlightingStartIndex > Text.Length || Text.Length - HighlightingStartIndex < HighlightingLength)
            {
                language.Text = Text;
                base.OnRender(drawingContext);
                return;
            }

            string nonHighlightedFirstText = Text.Substring(0, HighlightingStartIndex);
            Run nonHighlightedFirstRun = GenerateRun(nonHighlightedFirstText, false);
            AddRun(language, nonHighlightedFirstRun);

            string highlightedText = Text.Substring(HighlightingStartIndex, HighlightingLength);
            Run highlightedRun = GenerateRun(highlightedText, true);
            AddRun(language, highlightedRun);

            int startIndex = HighlightingStartIndex + HighlightingLength;
            string nonHighlightedLastText = Text.Substring(startIndex);
            Run nonHighlightedLastRun = GenerateRun(nonHighlightedLastText, false);
            AddRun(language, nonHighlightedLastRun);

            base.OnRender(drawingContext);
        }

        /// <summary>
        /// Highlights each non-overlapping occurrence of SearchText alone, working left to right.
        /// After each hit it cuts the matched prefix off both the comparison copy and the original
        /// text.
        /// </summary>
        private void RenderByText(DrawingContext drawingContext)
        {
            TextBlock language = this.Template.FindName("PART_TEXT", this) as TextBlock;
            if (string.IsNullOrEmpty(Text) || language == null)
            {
                base.OnRender(drawingContext);
                return;
            }

            if (!IsHighlight)
            {
                language.Text = Text;
                base.OnRender(drawingContext);
                return;
            }

            language.Inlines.Clear();
            // Null SearchText is mapped to empty only on the case-ignoring path; on the other path
            // the IsNullOrEmpty check below covers null.
            string searchText = IsMatchCase ? SearchText : (SearchText == null ? string.Empty : SearchText.ToLower());
            if (string.IsNullOrEmpty(searchText))
            {
                language.Text = Text;
                base.OnRender(drawingContext);
                return;
            }

            string compareText = IsMatchCase ? Text : Text.ToLower();
            string compareString = Text;
            Run first = null;
            // Example: Text "ab AB ab", search "ab", case ignored. Pass one adds no plain Run, a
            // highlighted "ab", and leaves " AB ab". Pass two adds a plain " ", a highlighted
            // "AB", and leaves " ab". Pass three adds a plain " ", a highlighted "ab", and leaves
            // empty text, which ends the loop. A whitespace-only search never enters the loop, so
            // the whole text becomes one plain Run.
            while (!IsNullOrWhiteSpace(searchText) && compareText.IndexOf(searchText) >= 0)
            {
                int index = compareText.IndexOf(searchText);
                first = GenerateRun(compareString.Substring(0, index), false);
                AddRun(language, first);
                first = GenerateRun(compareString.Substring(index, searchText.Length), true);
                AddRun(language, first);
                compareText = compareText.Substring(index + searchText.Length);
                compareString = compareString.Substring(index + searchText.Length);
            }

            // Adds whatever follows the last match; nothing is added when the text ends in a
            // match.
            first = GenerateRun(compareString, false);
            if (first != null) language.Inlines.Add(first);
            base.OnRender(drawingContext);
        }

        /// <summary>
        /// Highlights matches of SearchText and SearchTerms together, taking at each point the
        /// earliest match and, for equal starts, the longest.
        /// </summary>
        private void RenderByTextOrTerms(DrawingContext drawingContext)
        {
            TextBlock language = this.Template.FindName("PART_TEXT", this) as TextBlock;
            if (string.IsNullOrEmpty(Text) || language == null)
            {
                base.OnRender(drawingContext);
                return;
            }

            if (!IsHighlight)
            {
                language.Text = Text;
                base.OnRender(drawingContext);
                return;
            }

            IList<string> searchStrings = GetSearchStrings();
            // The list is empty when SearchText and every term are empty or whitespace; the text
            // is then shown plain.
            if (searchStrings == null || !searchStrings.Any())
            {
                language.Text = Text;
                base.OnRender(drawingContext);
                return;
            }

            // GetRuns reads only Text and the match settings, so it can run before the Inlines are
            // cleared.
            IEnumerable<Run> runs = GetRuns(searchStrings);
            language.Inlines.Clear();
            foreach (Run run in runs)
            {
                AddRun(language, run);
            }

            base.OnRender(drawingContext);
        }
    }
}
