using System;

namespace BelneVel.AtomsServices.Interfaces.Search
{
  /// <summary>
  ///   Common properties of a search result, in case that the search result has the same signature it can be
  ///   used in a combined search result view.
  ///   e.g. the same search text will be applied in all .src files within the project tree
  /// </summary>
  public interface ISearchResult
  {
    /// <summary>
    /// Gets the column in the given line.
    /// </summary>
    /// <value>
    /// The column.
    /// </value>
    int Column { get; }

    /// <summary>
    /// Gets the found text.
    /// </summary>
    /// <value>
    /// The found text.
    /// </value>
    string FoundText { get; }

    /// <summary>
    /// Gets the full text.
    /// </summary>
    /// <value>
    /// The full text.
    /// </value>
    string FullText { get; }

    /// <summary>
    /// Gets the jump to unique Uri provider for the search result
    /// </summary>
    /// <value>
    /// The jump UIR.
    /// </value>
    Uri JumpUri { get; }

    /// <summary>
    ///   The user friendly path to the located item (e.g. [Project]/R1/Mada/$MACHINE.dat)
    /// </summary>
    /// <value>
    /// The display path.
    /// </value>
    string DisplayPath { get; }

    /// <summary>
    /// Gets the result within the text (line number).
    /// </summary>
    /// <value>
    /// The line.
    /// </value>
    int Line { get; }

    /// <summary>
    /// Gets a value indicating whether user must use jump uri to access search result (e.g. file locked) or select item in source tree
    /// </summary>
    /// <value>
    ///   <c>true</c> if [must use jump URI]; otherwise, <c>false</c>.
    /// </value>
    bool MustUseJumpUri { get; }

    /// <summary>
    /// Gets or sets the offset where the found item located
    /// </summary>
    /// <value>
    /// The offset.
    /// </value>
    int Offset { get; set; }

    /// <summary>
    /// Gets or sets the flag to replace all occurrences in the source string with the given replace text
    /// </summary>
    /// <value>
    /// The replace.
    /// </value>
    bool Replace { get; set; }

    /// <summary>
    /// Gets or sets the replace text.
    /// </summary>
    /// <value>
    /// The replace text.
    /// </value>
    string ReplaceText { get; set; }

    /// <summary>
    /// Gets the search text.
    /// </summary>
    /// <value>
    /// The search text.
    /// </value>
    string SearchText { get; }

    /// <summary>
    /// Gets or sets the tag.
    /// </summary>
    /// <value>
    /// The tag.
    /// </value>
    object Tag { get; set; }

    /// <summary>
    /// Shows the result in the specific language and tool editor
    /// </summary>
    void ShowResult();
  }
}
