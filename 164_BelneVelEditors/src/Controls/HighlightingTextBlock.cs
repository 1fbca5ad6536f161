using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using HorizontalAlignment = System.Windows.HorizontalAlignment;

namespace BelneVel.Editors.Controls
{
  /// <summary>
  /// Highlights a given TextBlock - control
  /// </summary>
  public class HighlightingTextBlock : Control
  {
    #region dependency properties

    /// <summary>
    /// Registers a  dependency for the HighlightBackground
    /// </summary>
    public static readonly DependencyProperty HighlightBackgroundProperty =
      DependencyProperty.Register("HighlightBackground",
        typeof(Brush),
        typeof(HighlightingTextBlock),
        new UIPropertyMetadata(Brushes.Yellow, UpdateControlCallBack));

    /// <summary>
    /// Registers a  dependency for the HighlightFontStyle
    /// </summary>
    public static readonly DependencyProperty HighlightFontStyleProperty =
      DependencyProperty.Register("HighlightFontStyle",
        typeof(FontStyle),
        typeof(HighlightingTextBlock),
        new UIPropertyMetadata(FontStyles.Normal, UpdateControlCallBack));

    /// <summary>
    /// Registers a  dependency for the HighlightFontWeight
    /// </summary>
    public static readonly DependencyProperty HighlightFontWeightProperty =
      DependencyProperty.Register("HighlightFontWeight",
        typeof(FontWeight),
        typeof(HighlightingTextBlock),
        new UIPropertyMetadata(FontWeights.Normal, UpdateControlCallBack));

    /// <summary>
    /// Registers a  dependency for the HighlightForeground
    /// </summary>
    public static readonly DependencyProperty HighlightForegroundProperty =
      DependencyProperty.Register("HighlightForeground",
        typeof(Brush),
        typeof(HighlightingTextBlock),
        new UIPropertyMetadata(Brushes.Black, UpdateControlCallBack));

    /// <summary>
    /// Registers a  dependency for the HighlightingLength
    /// </summary>
    public static readonly DependencyProperty HighlightingLengthProperty =
      DependencyProperty.Register("HighlightingLength",
        typeof(int),
        typeof(HighlightingTextBlock),
        new PropertyMetadata(int.MaxValue, UpdateControlCallBack));

    /// <summary>
    /// Registers a  dependency for the HighlightingMode
    /// </summary>
    public static readonly DependencyProperty HighlightingModeProperty =
      DependencyProperty.Register("HighlightingMode",
        typeof(HighlightingMode),
        typeof(HighlightingTextBlock),
        new PropertyMetadata(HighlightingMode.ByText, UpdateControlCallBack));

    /// <summary>
    /// Registers a  dependency for the HighlightingStartIndex
    /// </summary>
    public static readonly DependencyProperty HighlightingStartIndexProperty =
      DependencyProperty.Register("HighlightingStartIndex",
        typeof(int),
        typeof(HighlightingTextBlock),
        new UIPropertyMetadata(0, UpdateControlCallBack));

    /// <summary>
    /// Registers a  dependency for the IsHighlight
    /// </summary>
    public static readonly DependencyProperty IsHighlightProperty =
      DependencyProperty.Register("IsHighlight",
        typeof(bool),
        typeof(HighlightingTextBlock),
        new UIPropertyMetadata(false, UpdateControlCallBack));

    /// <summary>
    /// Registers a  dependency for the IsMatchCase
    /// </summary>
    public static readonly DependencyProperty IsMatchCaseProperty =
      DependencyProperty.Register("IsMatchCase",
        typeof(bool),
        typeof(HighlightingTextBlock),
        new UIPropertyMetadata(true, UpdateControlCallBack));

    /// <summary>
    /// Registers a  dependency for the SearchTerms
    /// </summary>
    public static readonly DependencyProperty SearchTermsProperty =
      DependencyProperty.Register("SearchTerms",
        typeof(IList<string>),
        typeof(HighlightingTextBlock),
        new UIPropertyMetadata(null, UpdateControlCallBack));

    /// <summary>
    /// Registers a  dependency for the SearchText
    /// </summary>
    public static readonly DependencyProperty SearchTextProperty =
      DependencyProperty.Register("SearchText",
        typeof(string),
        typeof(HighlightingTextBlock),
        new UIPropertyMetadata(string.Empty, UpdateControlCallBack));

    /// <summary>
    /// Registers a  dependency for the Text
    /// </summary>
    public static readonly DependencyProperty TextProperty =
      DependencyProperty.Register("Text",
        typeof(string),
        typeof(HighlightingTextBlock),
        new UIPropertyMetadata(string.Empty, UpdateControlCallBack));

    #endregion // dependency properties

    /// <summary>
    /// Creates a new instance of HighlightingTextBlock via static constructor
    /// </summary>
    static HighlightingTextBlock()
    {
      // Points the default style key at this type, so the theme style supplies the template
      // holding the TextBlock named PART_TEXT. Without that part, every mode only calls base
      // rendering.
      DefaultStyleKeyProperty.OverrideMetadata(typeof(HighlightingTextBlock), new FrameworkPropertyMetadata(typeof(HighlightingTextBlock)));
    }

    /// <summary>
    /// Creates a new instance of HighlightingTextBlock
    /// </summary>
    public HighlightingTextBlock()
    {
      // Keeps the control out of keyboard focus.
      this.Focusable = false;
    }

    /// <summary>
    /// Gets or sets the HighlightBackground property.  This dependency property 
    /// indicates the highlight Background brush
    /// </summary>
    public Brush HighlightBackground
    {
      get { return (Brush)this.GetValue(HighlightBackgroundProperty); }
      set { this.SetValue(HighlightBackgroundProperty, value); }
    }

    /// <summary>
    /// Gets or sets the HighlightFontStyle property.  This dependency property 
    /// indicates the highlightFontStyle
    /// </summary>
    public FontStyle HighlightFontStyle
    {
      get { return (FontStyle)this.GetValue(HighlightFontStyleProperty); }
      set { this.SetValue(HighlightFontStyleProperty, value); }
    }

    /// <summary>
    /// Gets or sets the HighlightFontWeight property.  This dependency property 
    /// indicates the highlight FontWeight
    /// </summary>
    public FontWeight HighlightFontWeight
    {
      get { return (FontWeight)this.GetValue(HighlightFontWeightProperty); }
      set { this.SetValue(HighlightFontWeightProperty, value); }
    }

    /// <summary>
    /// Gets or sets the HighlightForeground property.  This dependency property 
    /// indicates  the highlightForeground brush
    /// </summary>
    public Brush HighlightForeground
    {
      get { return (Brush)this.GetValue(HighlightForegroundProperty); }
      set { this.SetValue(HighlightForegroundProperty, value); }
    }

    /// <summary>
    /// Gets or sets the highlightingLength
    /// </summary>
    public int HighlightingLength
    {
      // HighlightingLength, HighlightingMode and HighlightingStartIndex have a change callback,
      // so setting only one of them calls InvalidateVisual, as the other highlight properties
      // do.
      get { return (int)this.GetValue(HighlightingLengthProperty); }
      set { this.SetValue(HighlightingLengthProperty, value); }
    }

    /// <summary>
    /// Gets or sets the highlightingMode
    /// </summary>
    public HighlightingMode HighlightingMode
    {
      get { return (HighlightingMode)this.GetValue(HighlightingModeProperty); }
      set { this.SetValue(HighlightingModeProperty, value); }
    }

    /// <summary>
    /// Gets or sets the highlightingStartIndex
    /// </summary>
    public int HighlightingStartIndex
    {
      get { return (int)this.GetValue(HighlightingStartIndexProperty); }
      set { this.SetValue(HighlightingStartIndexProperty, value); }
    }

    /// <summary>
    ///  Gets or sets the IsHighlight property.  This dependency property 
    /// indicates a value indicatig, that the text is highlighted
    /// </summary>
    public bool IsHighlight
    {
      get { return (bool)this.GetValue(IsHighlightProperty); }
      set { this.SetValue(IsHighlightProperty, value); }
    }

    /// <summary>
    /// Gets or sets the IsMatchCase property.  This dependency property 
    /// indicates, whether highlighting is done with match case or not
    /// </summary>
    public bool IsMatchCase
    {
      get { return (bool)this.GetValue(IsMatchCaseProperty); }
      set { this.SetValue(IsMatchCaseProperty, value); }
    }

    /// <summary>
    /// Gets or sets the SearchTerms property.  This dependency property 
    /// indicates the list terms to highlight
    /// </summary>
    public IList<string> SearchTerms
    {
      get { return (IList<string>)this.GetValue(SearchTermsProperty); }
      set { this.SetValue(SearchTermsProperty, value); }
    }

    /// <summary>
    /// Gets or sets the SearchText property.  This dependency property 
    /// indicates the text to search and highlight
    /// </summary>
    public string SearchText
    {
      get { return (string)this.GetValue(SearchTextProperty); }
      set { this.SetValue(SearchTextProperty, value); }
    }

    /// <summary>
    /// Gets or sets the Text property.  This dependency property 
    /// indicates the text which should be displayed in the TextBlock
    /// </summary>
    public string Text
    {
      get { return (string)this.GetValue(TextProperty); }
      set { this.SetValue(TextProperty, value); }
    }

    /// <summary>
    /// True for null, empty, and text made only of characters char.IsWhiteSpace accepts.
    /// </summary>
    public static bool IsNullOrWhiteSpace(string value)
    {
      if (value == null)
      {
        return true;
      }

      for (int i = 0; i < value.Length; i++)
      {
        if (!char.IsWhiteSpace(value[i]))
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Generates a formatted version of text, if the searchstirng is provided in text
    /// </summary>
    /// <param name="searchStrings">The search strings.</param>
    /// <returns>
    /// A readonly list of runs 
    /// </returns>
    internal IEnumerable<Run> GetRuns(IList<string> searchStrings)
    {
      IList<Run> result = new List<Run>(5);

      // Positions found in compareText are used to cut the original Text, which relies on ToLower
      // keeping the string's length. The search strings must already be lower-cased when
      // IsMatchCase is false, as GetSearchStrings provides.
      string compareText = this.IsMatchCase ? this.Text : this.Text.ToLower();
      string text = this.Text;
      int position = 0;

      while (true)
      {
        // Each pass takes the earliest remaining match and moves past it. For "abcabc" and term
        // "bc" the runs are "a", "bc", "a", "bc"; empty pieces yield no run.
        string nextSearchString = this.GetNextSearchString(searchStrings, compareText, position);

        if (string.IsNullOrEmpty(nextSearchString))
        {
          break;
        }

        // search string found
        // filter text
        int startIndex = compareText.IndexOf(nextSearchString, position, System.StringComparison.Ordinal);
        // startIndex comes from the same ordinal search GetNextSearchString used, so the chosen
        // term starts there.
        Run run = this.GenerateRun(text.Substring(position, startIndex - position), false);

        // add run for not matching  text
        this.AddRun(result, run);


        // add run for search string found
        run = this.GenerateRun(text.Substring(startIndex, nextSearchString.Length), true);
        this.AddRun(result, run);

        // set new position
        position = startIndex + nextSearchString.Length;
      }

      // add the rest
      Run restRun = this.GenerateRun(text.Substring(position), false);
      this.AddRun(result, restRun);

      // retrun results
      return result;
    }

    /// <summary>
    /// Gets the search strings.
    /// </summary>
    /// <returns>A list of search string from list and term</returns>
    internal IList<string> GetSearchStrings()
    {
      List<string> newSearchTerms = new List<string>();
      // The list is built only when SearchText or SearchTerms holds something. SearchText goes
      // first even if empty and is dropped by the filter below. The result is never null, and
      // duplicates are kept.
      if (!string.IsNullOrEmpty(this.SearchText) || this.SearchTerms != null && this.SearchTerms.Any())
      {
        newSearchTerms.Add(this.SearchText);

        if (this.SearchTerms != null)
        {
          newSearchTerms.AddRange(this.SearchTerms);
        }

        newSearchTerms = newSearchTerms.Where(x => !string.IsNullOrEmpty(x) && !IsNullOrWhiteSpace(x)).ToList();

        if (!this.IsMatchCase)
        {
          // Lower-cased to match the lower-cased text GetRuns compares against when case is
          // ignored.
          return newSearchTerms.ConvertAll(x => x.ToLower());
        }

        return newSearchTerms;
      }

      return newSearchTerms;
    }

    /// <summary>
    /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate.
    /// In simplest terms, this means the method is called just before a UI element displays in an application.
    /// For more information, see Remarks.
    /// </summary>
    protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
    {
      // Each mode rebuilds the inlines of the template's PART_TEXT block while rendering. An
      // unknown mode leaves it untouched and skips base rendering.
      switch (this.HighlightingMode)
      {
        case HighlightingMode.ByText:
          this.RenderByText(drawingContext);
          break;

        case HighlightingMode.ByLocation:
          this.RenderByLocation(drawingContext);
          break;

        case HighlightingMode.ByTextOrTerms:
          this.RenderByTextOrTerms(drawingContext);
          break;

        default:
          break;
      }
    }

    /// <summary>
    /// Updates the control if dependy property changed
    /// </summary>
    private static void UpdateControlCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      // The redraw makes OnRender rebuild the runs from the current property values.
      if (d is HighlightingTextBlock control)
      {
        control.InvalidateVisual();
      }
    }

    /// <summary>
    /// Adds the run to the specified runs.
    /// </summary>
    private void AddRun(IList<Run> runs, Run run)
    {
      if (run != null)
      {
        runs.Add(run);
      }
    }

    /// <summary>
    /// Adds a run to textbock
    /// </summary>
    /// <param name="block">The block.</param>
    /// <param name="run">The run.</param>
    private void AddRun(TextBlock block, Run run)
    {
      if (run != null)
      {
        block.Inlines.Add(run);
      }
    }

    /// <summary>
    /// Generates the run, with the right values
    /// </summary>
    private Run GenerateRun(string searchedString, bool isHighlight)
    {
      // Null or empty text gives no run, so adjacent matches or a match at either end add no empty
      // runs. Plain runs copy this control's brushes and font; highlighted ones use the Highlight
      // properties.
      if (!string.IsNullOrEmpty(searchedString))
      {
        return new Run(searchedString)
        {
          Background = isHighlight ? this.HighlightBackground : this.Background,
          Foreground = isHighlight ? this.HighlightForeground : this.Foreground,
          FontFamily = this.FontFamily,
          FontStyle = isHighlight ? this.HighlightFontStyle : this.FontStyle,
          FontWeight = isHighlight ? this.HighlightFontWeight : this.FontWeight
        };
      }

      return null;
    }

    /// <summary>
    /// Gets the next search string.
    /// </summary>
    /// <param name="searchStrings">The search strings.</param>
    /// <param name="compareText">The compare text.</param>
    /// <param name="startPosition">The start position.</param>
    /// <returns>The next search string from the 'SearchStrings' list</returns>
    private string GetNextSearchString(IEnumerable<string> searchStrings, string compareText, int startPosition)
    {
      if (searchStrings == null)
      {
        throw new System.ArgumentNullException("searchStrings");
      }

      string result = string.Empty;
      int matchResult = -1;

      foreach (string searchString in searchStrings)
      {
        // Empty terms and repeats of the current pick are skipped. An empty return means no term
        // occurs from startPosition on, which ends the caller's loop.
        if (string.IsNullOrEmpty(searchString) || searchString.Equals(result))
        {
          continue;
        }

        int resultIndex = compareText.IndexOf(searchString, startPosition, System.StringComparison.Ordinal);

        if (resultIndex <= -1)
        {
          // try next item
          continue;
        }

        if (resultIndex <= matchResult || matchResult < 0)
        {
          // The earliest match wins, and at equal positions the longer term wins. In "foobar" with
          // terms "foo" and "foobar", both at 0, "foobar" is taken.
          result = (resultIndex < matchResult || searchString.Length > result.Length) ? searchString : result;
          matchResult = resultIndex;
        }
      }

      return result;
    }

    #region renderings

    /// <summary>
    /// Draws the text by location.
    /// </summary>
    private void RenderByLocation(DrawingContext drawingContext)
    {
      System.Windows.Controls.TextBlock textBlock = this.Template.FindName("PART_TEXT", this) as TextBlock;
      if (string.IsNullOrEmpty(this.Text) || textBlock == null)
      {
        base.OnRender(drawingContext);
        return;
      }

      if (!this.IsHighlight)
      {
        // Setting Text replaces runs left from an earlier highlighted render.
        textBlock.Text = this.Text;
        base.OnRender(drawingContext);
        return;
      }

      textBlock.Inlines.Clear();

      // Summed as long so the default HighlightingLength of int.MaxValue cannot overflow. Any
      // range past the end shows the whole text unhighlighted. With 10 characters, start 4 and
      // length 6 highlight characters 4 to 9, while length 7 highlights nothing.
      if (this.Text.Length < (long)this.HighlightingStartIndex + this.HighlightingLength)
      {
        textBlock.Text = this.Text;
        base.OnRender(drawingContext);
        return;
      }

      // first part - no highlight
      string firstPart = this.Text.Substring(0, this.HighlightingStartIndex);
      Run run = this.GenerateRun(firstPart, false);
      this.AddRun(textBlock, run);


      // highlighted part
      string highlightPart = this.Text.Substring(this.HighlightingStartIndex, this.HighlightingLength);
      Run highlightRun = this.GenerateRun(highlightPart, true);
      this.AddRun(textBlock, highlightRun);

      // last part
      int startIndex = this.HighlightingStartIndex + this.HighlightingLength;
      // startIndex equals Text.Length when the range ends at the last character, giving an empty
      // rest and no run.
      string lastPart = this.Text.Substring(startIndex);
      Run lastRun = this.GenerateRun(lastPart, false);
      this.AddRun(textBlock, lastRun);


      base.OnRender(drawingContext);
      return;
    }

    /// <summary>
    /// Draws the text by text.
    /// </summary>
    private void RenderByText(System.Windows.Media.DrawingContext drawingContext)
    {
      System.Windows.Controls.TextBlock textBlock = this.Template.FindName("PART_TEXT", this) as TextBlock;
      if (string.IsNullOrEmpty(this.Text) || textBlock == null)
      {
        base.OnRender(drawingContext);
        return;
      }

      if (!this.IsHighlight)
      {
        textBlock.Text = this.Text;
        base.OnRender(drawingContext);
        return;
      }

      textBlock.Inlines.Clear();

      // A null SearchText is treated as empty when case is ignored. With IsMatchCase set, the
      // IsNullOrEmpty check below handles null.
      string searchText = this.IsMatchCase ? this.SearchText : this.SearchText == null ? string.Empty : this.SearchText.ToLower();
      if (string.IsNullOrEmpty(searchText))
      {
        textBlock.Text = this.Text;
        base.OnRender(drawingContext);
        return;
      }



      string compareText = this.IsMatchCase ? this.Text : this.Text.ToLower();
      string text = this.Text;

      // Unlike GetRuns, this uses the culture-sensitive IndexOf(string) and only SearchText;
      // SearchTerms are ignored in this mode. A whitespace-only search text skips the loop and
      // leaves the whole text plain.
      while (!IsNullOrWhiteSpace(searchText) && compareText.IndexOf(searchText) >= 0)
      {
        int startIndex = compareText.IndexOf(searchText);
        Run run = this.GenerateRun(text.Substring(0, startIndex), false);
        this.AddRun(textBlock, run);


        // highlighted run
        run = this.GenerateRun(text.Substring(startIndex, searchText.Length), true);
        this.AddRun(textBlock, run);

        {
          // Both strings are cut by the same amount, so indices in compareText keep matching text,
          // and each pass searches the remainder from its start. For "a-b-c" and "-" the runs are
          // "a", "-", "b", "-", "c".
          compareText = compareText.Substring(startIndex + searchText.Length);
          text = text.Substring(startIndex + searchText.Length);
        }
      }

      Run lastRun = this.GenerateRun(text, false);
      if (lastRun != null)
      {
        textBlock.Inlines.Add(lastRun);
      }
      base.OnRender(drawingContext);
    }

    /// <summary>
    /// Draws the text by text or terms.
    /// </summary>
    private void RenderByTextOrTerms(System.Windows.Media.DrawingContext drawingContext)
    {
      System.Windows.Controls.TextBlock textBlock = this.Template.FindName("PART_TEXT", this) as TextBlock;
      if (string.IsNullOrEmpty(this.Text) || textBlock == null)
      {
        base.OnRender(drawingContext);
        return;
      }

      if (!this.IsHighlight)
      {
        textBlock.Text = this.Text;
        base.OnRender(drawingContext);
        return;
      }

      IList<string> searchStrings = this.GetSearchStrings();

      // A list emptied by the blank-term filter also shows the text plain.
      if (searchStrings == null || !searchStrings.Any())
      {
        textBlock.Text = this.Text;
        base.OnRender(drawingContext);
        return;
      }

      IEnumerable<System.Windows.Documents.Run> results = this.GetRuns(searchStrings);

      textBlock.Inlines.Clear();
      foreach (System.Windows.Documents.Run run in results)
      {
        this.AddRun(textBlock, run);
      }

      base.OnRender(drawingContext);
    }

    #endregion // renderings


  }
}
