/*
 * Shared base for TIME_BLOCK statements that hold a value; GetElements yields the equal sign and
 * then the expression, skipping whichever is null.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
  abstract class TimeBlockBase : SplineEntry, IMultiElementLine
  {
    /// <summary>  Gets or sets the equal sign of the statement.
    /// </summary>
    public IKrlEqualSign Equal { get; internal set; }

    public IKrlExpression Expression { get; internal set; }

    public IEnumerable<IKrlNode> GetElements()
    {
      if (this.Equal != null)
      {
        yield return this.Equal;
      }
      if (this.Expression != null)
        yield return Expression;
    }
  }
}
