/*
 * Reflection helpers that the selection strategies use to test accessors and attributes.
 */
using System;
using System.Linq;
using System.Reflection;

namespace BelneVel.ProjectAnalysis.Ioc.Strategies
{
  public static class ReflectionExtensions
  {
    #region Public Methods

    /// <summary>
    /// GetAccessors without arguments returns only public accessors, so an accessor named with the
    /// set_ prefix means a public setter; the getter check works the same way with get_.
    /// </summary>
    public static bool HasPublicSetter(this PropertyInfo property)
    {
      return property.GetAccessors().Any(acc => acc.Name.StartsWith("set_"));
    }

    public static bool HasPublicGetter(this PropertyInfo property)
    {
      return property.GetAccessors().Any(acc => acc.Name.StartsWith("get_"));
    }

    /// <summary>
    /// Looks up attributes with inherit set to true and reports any count above zero.
    /// </summary>
    public static bool HasAttribute(this ConstructorInfo constructor, Type attributeType)
    {
      return constructor.GetCustomAttributes(attributeType, true).Length > 0;
    }

    public static bool HasAttribute(this PropertyInfo property, Type attributeType)
    {
      return property.GetCustomAttributes(attributeType, true).Length > 0;
    }

    #endregion Public Methods
  }
}
