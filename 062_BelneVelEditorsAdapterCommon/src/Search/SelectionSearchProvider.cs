/*
 * Searches only the lines covered by the current editor's selection. The provider is offered only
 * while some text is selected, and it takes high priority when the selection spans several lines.
 * Search options are created lazily and do not allow backwards search. SearchInternal builds a
 * regex from the search text, scans each line from the selection's first line to its last, and
 * lazily yields jump results with one-based positions.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

using ICSharpCode.AvalonEdit.Document;

using JetBrains.Annotations;

using BelneVel.AtomsServices.Interfaces.Search;
using BelneVel.AtomsServices.Interfaces.TextEditor;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;

using Resources = BelneVel.EditorsAdapter.Common.Properties.Resources;

namespace BelneVel.EditorsAdapter.Common.Search
{
  public class SelectionSearchProvider : ISearchProvider
  {
    readonly IEditorEnvironment editors;
    ISearchOptions searchOptions;

    public SelectionSearchProvider([NotNull] IEditorEnvironment editors)
    {
      if (editors == null)
      {
        throw new System.ArgumentNullException("editors");
      }

      this.editors = editors;
    }

    public string DisplayText
    {
      get { return SearchWindowResources.inCurrentSelection; }
    }

    public string Id
    {
      get { return "SelectionSearchProvider"; }
    }

    public string InitialSearchText
    {
      get { return string.Empty; }
    }

    public ISearchOptions SearchOptions
    {
      // Built on first access and then reused, so option changes made by callers persist between
      // searches.
      get { return searchOptions ?? (searchOptions = new SearchOptions { CanSearch = true, CanReplace = true, CanMatchCase = true, CanMatchWholeWord = true, CanSearchBackwards = false }); }
    }

    public SearchProviderPriority Priority
    {
      get
      {
        // A multi-line selection pushes this provider ahead of others; otherwise it stays at the
        // default low priority.
        if (editors.CurrentEditor != null && editors.CurrentEditor.TextArea.Selection.IsMultiline)
        {
          return SearchProviderPriority.HIGH;
        }

        return SearchProviderPriority.DEFAULT_LOW;
      }
    }

    public bool IsAvailable
    {
      get { return CurrentEditor != null && CurrentEditor.SelectionLength > 0; }
    }

    public bool CanSearch(string searchText)
    {
      return CurrentEditor != null && !string.IsNullOrEmpty(searchText);
    }

    public IEnumerable<ISearchResult> Search(string text, int startOffset)
    {
      var document = CurrentEditor != null ? CurrentEditor.Document : null;
      return SearchInternal(document, text);
    }

    public bool CanReplace(string searchText, string replaceText)
    {
      return CurrentEditor != null && !CurrentEditor.IsReadOnly && !string.IsNullOrEmpty(searchText);
    }

    protected LandaliaTextEditor CurrentEditor
    {
      get { return editors.CurrentEditor; }
    }

    IEnumerable<ISearchResult> SearchInternal(TextDocument document, string originalSearchText)
    {
      var searchText = originalSearchText;
      // Without the regex option the text is escaped, so characters such as "." or "*" match
      // literally.
      if (!SearchOptions.UseRegEx)
      {
        searchText = SearchUtils.EscapeString(originalSearchText);
      }

      var pattern = SearchUtils.CreatePattern(searchText, SearchOptions);
      var selectionStart = CurrentEditor.SelectionStart;
      var firstLine = document.GetLineByOffset(selectionStart);
      // Whole lines are scanned, so matches outside the selected characters on the first and last
      // lines are also returned.
      var lastLine = document.GetLineByOffset(selectionStart + CurrentEditor.SelectionLength);

      var foundText = originalSearchText;
      for (var lineIndex = firstLine.LineNumber - 1; lineIndex < lastLine.LineNumber; lineIndex++)
      {
        var lineText = document.GetText(document.Lines[lineIndex]);
        // When MatchCase is off, the line is lowercased before matching. The pattern from
        // SearchUtils is then expected to match lowercase text.
        var inspectedText = SearchOptions.MatchCase ? lineText : lineText.ToLowerInvariant();
        var matches = pattern.Matches(inspectedText);
        foreach (Match match in matches)
        {
          if (SearchOptions.UseRegEx)
          {
            foundText = match.Value;
          }

          var filePath = CurrentEditor != null ? CurrentEditor.FilePath : string.Empty;
          // Adds 1 to give a one-based position. A match at index 3 in a line starting at offset
          // 40 gives offset 44 and column 4.
          var absoluteOffset = document.Lines[lineIndex].Offset + match.Index + 1;
          var jumpUri = new TextEditorJumpUri(absoluteOffset, match.Length, lineIndex + 1, match.Index + 1)
          {
            ArchiveFolderPath = filePath
          };

          yield return new JumpSearchResults(jumpUri)
          {
            Tag = CurrentEditor,
            FullText = lineText,
            SearchText = originalSearchText,
            FoundText = foundText,
            DisplayPath = SearchUtils.GetUserfriendlyName(filePath),
            Offset = absoluteOffset
          };
        }
      }
    }
  }
}
