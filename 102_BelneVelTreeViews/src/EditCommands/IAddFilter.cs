using System;
using System.Collections.Generic;

namespace BelneVel.TreeViews.EditCommands
{
  /// <summary>
  /// Limits which object types a tool may add under a given parent.
  /// </summary>
  internal interface IAddFilter
  {
    /// <summary>
    /// Provides a list of types which are allowed to be added by the tool which
    /// covers the object "parentObject".
    /// </summary>
    /// <param name="parentObject">The object to which new objects should be added to.
    /// This is the current selection or the owning master object.</param>
    /// <returns>List of types which are accepted by the type of the tool.</returns>
    IList<Type> GetFilterList(object parentObject);
  }
}
