/*
 * Base for strategies that pick which properties of a type BuildUp fills after construction.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace BelneVel.ProjectAnalysis.Ioc.Strategies
{
  public abstract class PropertySelectionStrategy
  {
    #region Public Methods

    public abstract IEnumerable<PropertyInfo> SelectProperties(Type type);

    #endregion Public Methods
  }
}
