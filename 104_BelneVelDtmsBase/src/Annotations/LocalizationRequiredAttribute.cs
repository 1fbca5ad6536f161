/*
 * Declares an inherited attribute, allowed once per element on any target, that records whether
 * the element needs localization.
 */
using System;

namespace BelneVel.Dtms.Base.Annotations
{
  /// <summary>
  /// Indicates that marked element should be localized or not.
  /// </summary>
  /// <example>
  /// <code>
  /// [LocalizationRequiredAttribute(true)]
  /// class Foo {
  ///   string str = "my string"; // Warning: Localizable string
  /// }
  /// </code>
  /// </example>
  [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
  public sealed class LocalizationRequiredAttribute : Attribute
  {
    /// <summary>
    /// Marking an element without an argument means localization is required, because this chains
    /// to the bool constructor with true.
    /// </summary>
    public LocalizationRequiredAttribute() : this(true)
    {
    }

    public LocalizationRequiredAttribute(bool required)
    {
      Required = required;
    }

    /// <summary>
    /// The private setter fixes this value at construction.
    /// </summary>
    public bool Required { get; private set; }
  }
}
