/*
 * Chooses a constructor for the container among a type's public constructors that carry
 * InjectionConstructorAttribute. The public override takes the one with the fewest parameters,
 * while the internal overload can take the one with the most. Either returns null when no
 * constructor is marked.
 */
#region Using Directives

using System;
using System.Linq;
using System.Reflection;

#endregion

namespace BelneVel.ProjectAnalysis.Ioc
{
  /// <summary>
  /// Attribute selection strategy, selects a constructor marked with [InjectionConstructorAttribute]
  /// </summary>
  public class AttributSelectionStrategy : ConstructorSelectionStrategy
  {
    #region Internals

    /// <summary>
    /// Internal, so instances are created only inside this assembly.
    /// </summary>
    internal AttributSelectionStrategy()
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
      return SelectCostructor(type, false);
    }

    #endregion Public Methods

    #region Internal Methods

    /// <summary>
    /// Example: marked constructors with one and three parameters give the one-parameter
    /// constructor by default and the three-parameter one when maximalParameters is true. Ties keep
    /// the order GetConstructors returns, since both sorts are stable.
    /// </summary>
    internal ConstructorInfo SelectCostructor(Type type, bool maximalParameters)
    {
      if (maximalParameters)
      {
        return type.GetConstructors()
          .Where(HasInjectionConstructorAttribute)
          .OrderByDescending(ParametersCount)
          .FirstOrDefault();
      }

      return type.GetConstructors()
        .Where(HasInjectionConstructorAttribute)
        .OrderBy(ParametersCount)
        .FirstOrDefault();
    }

    #endregion Internal Methods

    #region Private Methods

    private int ParametersCount(ConstructorInfo constructor)
    {
      return constructor.GetParameters().Length;
    }

    private bool HasInjectionConstructorAttribute(ConstructorInfo constructor)
    {
      var ctorAttribute = constructor.GetCustomAttributes(typeof(InjectionConstructorAttribute), true);
      return ctorAttribute.Length > 0;
    }

    #endregion Private Methods
  }
}
