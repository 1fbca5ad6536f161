/*
 * Declares attribute classes that only carry metadata for code-analysis tooling, and nothing in
 * these files reads them at run time. Most are empty markers whose AttributeUsage alone fixes
 * where they may appear and whether they repeat or inherit. A few keep their constructor argument
 * in a property that can only be set from inside the class.
 */
namespace BelneVel.RuntimeTools.Annotations
{
  using System;

  // ReSharper disable EmptyNamespace

  [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
  public sealed class LocalizationRequiredAttribute : Attribute
  {
    /// <summary>
    /// The parameterless form delegates to the bool constructor with true, so a bare
    /// [LocalizationRequired] means Required is true.
    /// </summary>
    public LocalizationRequiredAttribute() : this(true)
    {
    }

    public LocalizationRequiredAttribute(bool required)
    {
      Required = required;
    }

    [UsedImplicitly]
    public bool Required { get; private set; }

    /// <summary>
    /// Two instances are equal when both are this attribute type and carry the same Required flag;
    /// null or any other type gives false.
    /// </summary>
    public override bool Equals(object obj)
    {
      var attribute = obj as LocalizationRequiredAttribute;
      return attribute != null && attribute.Required == Required;
    }

    // ReSharper disable NonReadonlyFieldInGetHashCode
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
    // ReSharper restore NonReadonlyFieldInGetHashCode
  }

  [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
  public sealed class StringFormatMethodAttribute : Attribute
  {
    /// <summary>
    /// Stores the name of the parameter that holds the format string exactly as given, null
    /// included.
    /// </summary>
    public StringFormatMethodAttribute(string formatParameterName) { FormatParameterName = formatParameterName; }

    [UsedImplicitly]
    public string FormatParameterName { get; private set; }
  }

  [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
  public sealed class InvokerParameterNameAttribute : Attribute { }

  /// <summary>
  /// Applied to itself with typeof(Attribute), so classes marked with it are expected to derive
  /// from Attribute; AllowMultiple lets a class list several required bases.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
  [BaseTypeRequired(typeof(Attribute))]
  public sealed class BaseTypeRequiredAttribute : Attribute
  {
    public BaseTypeRequiredAttribute(Type baseType)
    {
      // Each instance records one base type wrapped in a one-element array, so several
      // requirements come from repeating the attribute.
      BaseTypes = new[] {baseType};
    }

    public Type[] BaseTypes { get; private set; }
  }

  [MeansImplicitUse]
  public sealed class PublicAPIAttribute : Attribute
  {
    /// <summary>
    /// Neither constructor stores anything, so the optional comment leaves no trace on the
    /// instance.
    /// </summary>
    public PublicAPIAttribute() { }

    public PublicAPIAttribute(string comment) { }
  }

  [AttributeUsage(AttributeTargets.Parameter, Inherited = true)]
  public sealed class InstantHandleAttribute : Attribute { }

  [AttributeUsage(AttributeTargets.Method, Inherited = true)]
  public sealed class PureAttribute : Attribute { }

  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class AspMvcMasterAttribute : Attribute { }

  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class AspMvcModelTypeAttribute : Attribute { }
  /// <summary>
  /// The partial-view and view markers derive from PathReferenceAttribute rather than Attribute
  /// directly, and may mark methods as well as parameters.
  /// </summary>
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
  public sealed class AspMvcPartialViewAttribute : PathReferenceAttribute { }

  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
  public sealed class AspMvcSupressViewErrorAttribute : Attribute { }

  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class AspMvcDisplayTemplateAttribute : Attribute { }

  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class AspMvcEditorTemplateAttribute : Attribute { }

  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
  public sealed class AspMvcViewAttribute : PathReferenceAttribute { }

  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
  public sealed class AspMvcActionSelectorAttribute : Attribute { }

  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter, Inherited = true)]
  public sealed class RazorSectionAttribute : Attribute { }
}
