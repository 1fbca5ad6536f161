using System;
using System.Linq;
using System.Reflection;

namespace BelneVel.ProjectAnalysis.Ioc
{
  /// <summary>
  /// Most parameters selection strategy
  /// </summary>
  public class MostParametersSelectionStrategy : ConstructorSelectionStrategy
  {
    #region Internals

    internal MostParametersSelectionStrategy()
    {
    }

    #endregion Internals

    #region Public Methods

    /// <summary>
    /// Override to select a constructor for a service
    /// </summary>
    /// <param name="type">The type</param>
    /// <returns>The best constructor</returns>
    public override ConstructorInfo SelectCostructor(Type type)
    {
      // Only public constructors are considered and the greatest parameter count wins. Ties keep
      // reflection order, and a type with none gives null.
      return type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
    }
    #endregion Public Methods
  }
}
