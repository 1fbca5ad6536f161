using System;

namespace BelneVel.AtomsServices.Interfaces.Search
{
  /// <summary>
  /// Object for common search/replace and drag drop operations
  /// </summary>
  public interface ISearchOptions
  {
    /// <summary>
    /// Occurs when one or more options has been changed
    /// </summary>
    event EventHandler SearchOptionsChanged;

    /// <summary>
    /// Determines whether to change the current option values
    /// </summary>
    /// <value>
    ///  <c>true</c> if [can match case]; otherwise, <c>false</c>.
    /// </value>
    bool CanMatchCase { get; set; }

    /// <summary>
    /// Determines whether to change the current option values
    /// </summary>
    /// <value>
    ///  <c>true</c> if [can match whole word]; otherwise, <c>false</c>.
    /// </value>
    bool CanMatchWholeWord { get; set; }

    /// <summary>
    /// Determines whether to change the current option values
    /// </summary>
    /// <value>
    ///  <c>true</c> if [can replace]; otherwise, <c>false</c>.
    /// </value>
    bool CanReplace { get; set; }

    /// <summary>
    /// Determines whether to change the current option values
    /// </summary>
    /// <value>
    ///  <c>true</c> if [can search]; otherwise, <c>false</c>.
    /// </value>
    bool CanSearch { get; set; }

    /// <summary>
    /// Determines whether to change the current option values
    /// </summary>
    /// <value>
    ///  <c>true</c> if [can search _backwards]; otherwise, <c>false</c>.
    /// </value>
    bool CanSearchBackwards { get; set; }

    /// <summary>
    /// Determines whether to change the current option values
    /// </summary>
    /// <value>
    ///  <c>true</c> if [can use reg ex]; otherwise, <c>false</c>.
    /// </value>
    bool CanUseRegEx { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether [match case].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [match case]; otherwise, <c>false</c>.
    /// </value>
    bool MatchCase { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether [match whole word].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [match whole word]; otherwise, <c>false</c>.
    /// </value>
    bool MatchWholeWord { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether [search _backwards].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [search _backwards]; otherwise, <c>false</c>.
    /// </value>
    bool SearchBackwards { get; set; }

    /// <summary>
    /// Gets or sets the search mode.
    /// </summary>
    /// <value>
    /// The search mode.
    /// </value>
    SearchMode SearchMode { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether [use reg ex].
    /// </summary>
    /// <value>
    /// <c>true</c> if [use reg ex]; otherwise, <c>false</c>.
    /// </value>
    bool UseRegEx { get; set; }
  }
}
