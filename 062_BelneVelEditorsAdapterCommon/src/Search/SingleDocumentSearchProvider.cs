/*
 * Searches the whole document in the current editor, either forward or backwards. SearchInternal
 * escapes the text unless regex is on, stores the compiled pattern in a field, and returns one of
 * two lazy iterators that read that field when they are enumerated. A later Search call replaces
 * the pattern that any not-yet-enumerated result will use. Each match becomes a jump result
 * carrying one-based line, column and offset. The initial search text is filled from a single-line
 * selection.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

using ICSharpCode.AvalonEdit.Document;

using JetBrains.Annotations;

using BelneVel.AtomsServices.Interfaces.Search;
using BelneVel.AtomsServices.Interfaces.TextEditor;
using BelneVel.Editors.Common.Contracts;

using Resources = BelneVel.EditorsAdapter.Common.Properties.Resources;

namespace BelneVel.EditorsAdapter.Common.Search
{
  public class SingleDocumentSearchProvider : ISearchProvider
  {
    readonly IEditorEnvironment editors;

    /// <summary>
    /// Shared between SearchInternal and the two iterators. It is set on each search before either
    /// iterator runs.
    /// </summary>
    Regex pattern;
    ISearchOptions searchOptions;

    public SingleDocumentSearchProvider([NotNull] IEditorEnvironment editors)
    {
      if (editors == null)
      {
        throw new System.ArgumentNullException("editors");
      }

      this.editors = editors;
    }

    public string DisplayText
    {
      get { return SearchWindowResources.inCurrentDocument; }
    }

    public string Id
    {
      get { return "SingleDocumentSearchProvider"; }
    }

    public string InitialSearchText
    {
      get
      {
        // A multi-line selection is not used to fill the search box, which then starts empty.
        return editors.CurrentEditor != null && !editors.CurrentEditor.TextArea.Selection.IsMultiline
          ? editors.CurrentEditor.SelectedText
          : string.Empty;
      }
    }

    public SearchProviderPriority Priority
    {
      get { return SearchProviderPriority.DEFAULT_LOW; }
    }

    public ISearchOptions SearchOptions
    {
      // Unlike the selection provider, this one allows both backwards search and regular
      // expressions.
      get { return searchOptions ?? (searchOptions = new SearchOptions { CanSearch = true, CanReplace = true, CanMatchCase = true, CanMatchWholeWord = true, CanSearchBackwards = true, CanUseRegEx = true }); }
      protected set { searchOptions = value; }
    }

    public bool IsAvailable
    {
      get { return editors.CurrentEditor != null; }
    }

    public bool CanSearch(string searchText)
    {
      return editors.CurrentEditor != null && !string.IsNullOrEmpty(searchText);
    }

    public IEnumerable<ISearchResult> Search(string text, int startOffset)
    {
      var document = editors.CurrentEditor != null ? editors.CurrentEditor.Document : null;
      return SearchInternal(document, text, startOffset);
    }

    public bool CanReplace(string searchText, string replaceText)
    {
      return editors.CurrentEditor != null && !editors.CurrentEditor.IsReadOnly && !string.IsNullOrEmpty(searchText);
    }

    IEnumerable<ISearchResult> SearchInternal(TextDocument document, string text, int startOffset)
    {
      if (!SearchOptions.UseRegEx)
      {
        text = SearchUtils.EscapeString(text);
      }

      pattern = SearchUtils.CreatePattern(text, SearchOptions);

      // Backwards order is used only for plain-text searches. With regex enabled, results always
      // come in forward order even if SearchBackwards is set.
      return SearchOptions.SearchBackwards && !SearchOptions.UseRegEx
        ? SearchBackwardsInternal(document, text)
        : SearchInternalForward(document, text, startOffset);
    }

    /// <summary>
    /// Walks lines from last to first and, within each line, matches from last to first. Results
    /// therefore come in exact reverse document order. With no open document it yields nothing.
    /// </summary>
    IEnumerable<ISearchResult> SearchBackwardsInternal(TextDocument document, string text)
    {
      if (document == null)
      {
        yield break;
      }

      // Stays equal to the search text unless regex is on, in which case each match's own text is
      // reported.
      var foundText = text;
      for (var lineIndex = document.Lines.Count - 1; lineIndex >= 0; lineIndex--)
      {
        var line = document.Lines[lineIndex];
        var lineText = document.GetText(line);
        var inspectedText = SearchOptions.MatchCase ? lineText : lineText.ToLowerInvariant();
        var matchCollection = pattern.Matches(inspectedText);
        for (var i = matchCollection.Count - 1; i >= 0; --i)
        {
          if (SearchOptions.UseRegEx)
          {
            foundText = matchCollection[i].Value;
          }

          var filePath = editors.CurrentEditor != null ? editors.CurrentEditor.FilePath : string.Empty;
          // Adds 1 to give a one-based offset. A match at index 0 on a line starting at offset 0
          // reports offset 1 and column 1.
          var absoluteOffset = line.Offset + matchCollection[i].Index + 1;
          var jumpUri = new TextEditorJumpUri(absoluteOffset, matchCollection[i].Length, line.LineNumber, matchCollection[i].Index + 1)
          {
            ArchiveFolderPath = filePath
          };

          yield return new JumpSearchResults(jumpUri)
          {
            Tag = editors.CurrentEditor,
            FullText = lineText,
            SearchText = text,
            FoundText = foundText,
            DisplayPath = SearchUtils.GetUserfriendlyName(filePath),
            Offset = absoluteOffset
          };
        }
      }
    }

    /// <summary>
    /// Yields matches in document order, line by line and left to right within each line. With no
    /// open document it yields nothing.
    /// </summary>
    IEnumerable<ISearchResult> SearchInternalForward(TextDocument document, string text, int startOffset)
    {
      if (document == null)
      {
        yield break;
      }

      var foundText = text;
      foreach (var line in document.Lines)
      {
        var lineText = document.GetText(line);
        // With MatchCase off, the line is lowercased before the pattern is applied. The result
        // still reports the original line text in FullText.
        var inspectedText = SearchOptions.MatchCase ? lineText : lineText.ToLowerInvariant();
        var matches = pattern.Matches(inspectedText);
        foreach (Match match in matches)
        {
          if (SearchOptions.UseRegEx)
          {
            foundText = match.Value;
          }

          var filePath = editors.CurrentEditor != null ? editors.CurrentEditor.FilePath : string.Empty;
          var absoluteOffset = line.Offset + match.Index + 1;
          var jumpUri = new TextEditorJumpUri(absoluteOffset, match.Length, line.LineNumber, match.Index + 1)
          {
            ArchiveFolderPath = filePath
          };

          yield return new JumpSearchResults(jumpUri)
          {
            Tag = editors.CurrentEditor,
            FullText = lineText,
            SearchText = text,
            FoundText = foundText,
            DisplayPath = SearchUtils.GetUserfriendlyName(filePath),
            Offset = absoluteOffset
          };
        }
      }
    }
  }
}
