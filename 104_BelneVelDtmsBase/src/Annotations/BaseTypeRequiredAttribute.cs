/*
 * Declares an inherited class-level attribute that records one required base type for classes
 * marked with a target attribute. It carries BaseTypeRequired(typeof(Attribute)) itself, so it
 * applies to attribute classes, including its own declaration.
 */
using System;

namespace BelneVel.Dtms.Base.Annotations
{
  /// <summary>
  /// When applied to a target attribute,
  ///   specifies a requirement for any type marked with the target attribute,
  ///   to implement or inherit specific type or types
  /// </summary>
  /// <example>
  /// <code>
  /// [BaseTypeRequired(typeof(IComponent)] // Specify requirement.
  /// public class ComponentAttribute : Attribute // Has a restriction with this attribute.
  /// {}
  ///
  /// [Component] // Allows the type.
  /// public abstract class MyComponent : Component // It inherits from Component, so Component is the base requirement.
  /// {
  /// }
  ///
  /// [Component] // This is allowed too.
  /// public class MyOtherComponent : MyComponent
  /// {
  /// }
  ///
  /// [Component] // This class cannot use the attribute since it does not inherit or implement IComponent.
  /// public class MyNoAllowed
  /// {
  /// }
  /// </code>
  /// </example>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
  [BaseTypeRequired(typeof(Attribute))]
  public sealed class BaseTypeRequiredAttribute : Attribute
  {
    /// <summary>
    /// The setter is private, so only the constructor assigns this and it never changes afterwards.
    /// </summary>
    [NotNull] public Type BaseType { get; private set; }
    /// <summary>
    /// Each use names one type; because AllowMultiple is true, several base types are required by
    /// repeating the attribute.
    /// </summary>
    public BaseTypeRequiredAttribute([NotNull] Type baseType)
    {
      BaseType = baseType;
    }
  }
}
