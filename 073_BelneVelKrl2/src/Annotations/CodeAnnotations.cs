using System;
using System.Diagnostics.CodeAnalysis;

// ReSharper disable InconsistentNaming
// ReSharper disable CheckNamespace

namespace BelneVel.Krl2.Annotations
{
    /// <summary>
    /// Indicates that the value of the marked element could be <c>null</c> sometimes,
    /// so the check for <c>null</c> is necessary before its usage.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event |
        AttributeTargets.Parameter | AttributeTargets.Delegate)]
    [ExcludeFromCodeCoverage]
    public sealed class CanBeNullAttribute : Attribute { }

    /// <summary>
    /// Indicates that the value of the marked element could never be <c>null</c>.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event |
            AttributeTargets.Parameter | AttributeTargets.Delegate)]
    [ExcludeFromCodeCoverage]
    public sealed class NotNullAttribute : Attribute { }

    /// <summary>
    /// Indicates that the marked method builds string by format pattern and (optional) arguments.
    /// The parameter, which contains format string, should be given in constructor. The format string
    /// should be in <see cref="string.Format(IFormatProvider,string,object[])"/>-like form.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Delegate)]
    [ExcludeFromCodeCoverage]
    public sealed class StringFormatMethodAttribute : Attribute
    {
        /// <summary>
        /// Initializes new instance of StringFormatMethodAttribute.
        /// </summary>
        /// <param name="formatParameterName">Specifies which parameter of an annotated method should be treated as format-string.</param>
        public StringFormatMethodAttribute(string formatParameterName)
        {
            // Holds the name of the parameter that carries the format string.
            FormatParameterName = formatParameterName;
        }

        /// <summary>
        /// Gets format parameter name.
        /// </summary>
        public string FormatParameterName { get; }
    }

    /// <summary>
    /// Indicates that the marked element takes its values from a named value provider.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
    [ExcludeFromCodeCoverage]
    public sealed class ValueProviderAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ValueProviderAttribute"/> class.
        /// </summary>
        /// <param name="name">Name of the value provider.</param>
        public ValueProviderAttribute(string name)
        {
            // Holds the name of the value provider the marked element takes its values from.
            Name = name;
        }

        /// <summary>
        /// Gets the name of the value provider.
        /// </summary>
        [NotNull]
        public string Name { get; }
    }

    /// <summary>
    /// Indicates that the marked parameter receives the name of a parameter of the calling method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    [ExcludeFromCodeCoverage]
    public sealed class InvokerParameterNameAttribute : Attribute { }

    /// <summary>
    /// Indicates whether the marked element requires localization.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    [ExcludeFromCodeCoverage]
    public sealed class LocalizationRequiredAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LocalizationRequiredAttribute"/> class.
        /// </summary>
        public LocalizationRequiredAttribute() : this(true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LocalizationRequiredAttribute"/> class.
        /// </summary>
        /// <param name="required">Whether localization is required.</param>
        public LocalizationRequiredAttribute(bool required)
        {
            // The parameterless constructor passes true.
            Required = required;
        }

        /// <summary>
        /// Gets a value indicating whether localization is required.
        /// </summary>
        public bool Required { get; }
    }

    /// <summary>
    /// Indicates that the value of the marked type (or its derivatives)
    /// cannot be compared using '==' or '!=' operators and <c>Equals()</c>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface)]
    [ExcludeFromCodeCoverage]
    public sealed class CannotApplyEqualityOperatorAttribute : Attribute { }

    /// <summary>
    /// When applied to a target attribute, specifies a requirement for any type marked
    /// with the target attribute to implement or inherit specific type or types.
    /// </summary>
    /// <example>
    /// <code>
    /// [BaseTypeRequired(typeof(IComponent)] // Specify requirement
    /// public class ComponentAttribute : Attribute { }
    /// 
    /// [Component] // ComponentAttribute requires implementing IComponent interface
    /// public class MyComponent : IComponent { }
    /// </code>
    /// </example>
    [BaseTypeRequired(typeof(Attribute))]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    [ExcludeFromCodeCoverage]
    public sealed class BaseTypeRequiredAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseTypeRequiredAttribute"/> class.
        /// </summary>
        /// <param name="baseType">Specifies which types are required.</param>
        public BaseTypeRequiredAttribute([NotNull] Type baseType)
        {
            // Holds the type that marked types must implement or inherit.
            BaseType = baseType;
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        [NotNull]
        public Type BaseType { get; }
    }

    /// <summary>
    /// Indicates that the marked parameter is handled completely within the call.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    [ExcludeFromCodeCoverage]
    public sealed class InstantHandleAttribute : Attribute { }

    /// <summary>
    /// Indicates that the method is pure LINQ method, with postponed enumeration (like Enumerable.Select,
    /// .Where). This annotation allows inference of [InstantHandle] annotation for parameters
    /// of delegate type by analyzing LINQ method chains.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    [ExcludeFromCodeCoverage]
    public sealed class PureAttribute : Attribute { }

    /// <summary>
    /// Annotation that indicates the string could be replaces with a template snippet.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    [ExcludeFromCodeCoverage]
    public sealed class SourceTemplateAttribute : Attribute { }

    /// <summary>
    /// Specifies a location format for ASP.NET MVC area master pages.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    [ExcludeFromCodeCoverage]
    public sealed class AspMvcAreaMasterLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AspMvcAreaMasterLocationFormatAttribute"/> class.
        /// </summary>
        /// <param name="format">Format.</param>
        public AspMvcAreaMasterLocationFormatAttribute(string format)
        {
            // Holds the location format string as given.
            Format = format;
        }

        /// <summary>
        /// Gets the format.
        /// </summary>
        public string Format { get; }
    }

    /// <summary>
    /// Specifies a location format for ASP.NET MVC area partial views.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    [ExcludeFromCodeCoverage]
    public sealed class AspMvcAreaPartialViewLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AspMvcAreaPartialViewLocationFormatAttribute"/> class.
        /// </summary>
        /// <param name="format">Format.</param>
        public AspMvcAreaPartialViewLocationFormatAttribute(string format)
        {
            // Holds the location format string as given.
            Format = format;
        }

        /// <summary>
        /// Gets the format.
        /// </summary>
        public string Format { get; }
    }

    /// <summary>
    /// Specifies a location format for ASP.NET MVC area views.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    [ExcludeFromCodeCoverage]
    public sealed class AspMvcAreaViewLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AspMvcAreaViewLocationFormatAttribute"/> class.
        /// </summary>
        /// <param name="format">Format.</param>
        public AspMvcAreaViewLocationFormatAttribute(string format)
        {
            // Holds the location format string as given.
            Format = format;
        }

        /// <summary>
        /// Gets the format.
        /// </summary>
        public string Format { get; }
    }

    /// <summary>
    /// Specifies a location format for ASP.NET MVC master pages.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    [ExcludeFromCodeCoverage]
    public sealed class AspMvcMasterLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AspMvcMasterLocationFormatAttribute"/> class.
        /// </summary>
        /// <param name="format">Format.</param>
        public AspMvcMasterLocationFormatAttribute(string format)
        {
            // Holds the location format string as given.
            Format = format;
        }

        /// <summary>
        /// Gets the format.
        /// </summary>
        public string Format { get; }
    }

    /// <summary>
    /// Specifies a location format for ASP.NET MVC partial views.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    [ExcludeFromCodeCoverage]
    public sealed class AspMvcPartialViewLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AspMvcPartialViewLocationFormatAttribute"/> class.
        /// </summary>
        /// <param name="format">Format.</param>
        public AspMvcPartialViewLocationFormatAttribute(string format)
        {
            // Holds the location format string as given.
            Format = format;
        }

        /// <summary>
        /// Gets the format.
        /// </summary>
        public string Format { get; }
    }
}
