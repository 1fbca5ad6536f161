/*
 * Selects the properties the container should inject: readable, writable, interface-typed and
 * marked with DependencyAttribute. Matches are yielded lazily, one per enumeration step.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace BelneVel.ProjectAnalysis.Ioc.Strategies
{
  public class AttributePropertySelectionStrategy : PropertySelectionStrategy
  {
    #region Constructor

    public AttributePropertySelectionStrategy(bool injectProtectedAndPrivate)
    {
      this.injectProtectedAndPrivate = injectProtectedAndPrivate;
    }

    #endregion Constructor

    #region Public Methods

    /// <summary>
    /// GetProperties returns only public properties, so the flag decides only whether a non-public
    /// setter is accepted; e.g. a property with a public getter and private setter passes only when
    /// the flag is true.
    /// </summary>
    public override IEnumerable<PropertyInfo> SelectProperties(Type type)
    {
      foreach (var property in type.GetProperties())
      {
        if (property.HasAttribute(typeof(DependencyAttribute)))
        {
          if (injectProtectedAndPrivate)
          {
            if (property.CanRead && property.CanWrite && property.PropertyType.IsInterface)
            {
              yield return property;
            }
          }
          else if (property.CanRead && property.CanWrite && property.PropertyType.IsInterface && property.HasPublicSetter())
          {
            yield return property;
          }
        }
      }
    }

    #endregion Public Methods

    #region Private Members

    private readonly bool injectProtectedAndPrivate;

    #endregion Private Members
  }
}
