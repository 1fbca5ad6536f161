#region Using Directives

using System;
using System.Reflection;

#endregion

namespace BelneVel.ProjectAnalysis.Ioc
{
  /// <summary>
  /// Combined selection strategy, a combination of <see cref="AttributSelectionStrategy"/> and
  /// <see cref="MostParametersSelectionStrategy"/>
  /// </summary>
  public class CombinedSelectionStrategy : MostParametersSelectionStrategy
  {
    #region Internals

    internal CombinedSelectionStrategy()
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
      // The marked constructor with the most parameters comes first. Only when none is marked does
      // it fall back to the public constructor with the most parameters.
      var constructor = defaultSelection.SelectCostructor(type, true);
      if (constructor == null)
      {
        constructor = base.SelectCostructor(type);
      }

      return constructor;
    }

    #endregion Public Methods

    #region Private Members

    private readonly AttributSelectionStrategy defaultSelection = new AttributSelectionStrategy();

    #endregion Private Members
  }
}
