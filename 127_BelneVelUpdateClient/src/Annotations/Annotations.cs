#pragma warning disable 1591

namespace BelneVel.Update.Client.Annotations
{
    /// <summary>
    /// Warning 1591 is disabled above, so these public types build without XML docs. This is a
    /// marker with no members: analysis treats the parameter as holding the name of one of the
    /// caller's parameters.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class InvokerParameterNameAttribute : System.Attribute
    {
    }

    /// <summary>
    ///   Indicates an element that should be localized.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.All)]
    public sealed class LocalizationRequiredAttribute : System.Attribute
    {
        /// Creates a new instance of the <see cref="LocalizationRequiredAttribute"/> class.
        public LocalizationRequiredAttribute() : this(true)
        {
        }

        /// Creates a new instance of the <see cref="LocalizationRequiredAttribute"/> class.
        /// 
        /// <param name="required">Indicates whether the class requires localization.</param>
        /// 
        public LocalizationRequiredAttribute(bool required)
        {
            // The parameterless form passes true, so a bare [LocalizationRequired] means
            // localization is required.
            Required = required;
        }

        /// Gets a value indicating whether the class requires localization.
        public bool Required { get; private set; }
    }

    /// <summary>
    /// This is a marker only. It flags types whose instances should not be compared with == or !=.
    /// </summary>
    [System.AttributeUsage(
        System.AttributeTargets.Class |
        System.AttributeTargets.Struct |
        System.AttributeTargets.Interface)]
    public sealed class CannotApplyEqualityOperatorAttribute : System.Attribute
    {
    }

    /// <summary>
    ///   When applied to a target attribute, specifies a requirement for any type marked
    ///   with the target attribute to implement or inherit specific type or types.
    /// 
    ///   <para>
    ///     Usage: <code>[BaseTypeRequired(typeof(IComponent)] // Specify that IComponent is required here</code>
    ///   </para>
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
    [BaseTypeRequired(typeof(System.Attribute))]
    public sealed class BaseTypeRequiredAttribute : System.Attribute
    {
        /// <param name="baseType">Specifies which type is required to be a base type.</param>
        public BaseTypeRequiredAttribute([NotNull] System.Type baseType)
        {
            // [NotNull] is a hint for analysis only. Nothing here rejects a null baseType at
            // runtime.
            BaseType = baseType;
        }

        /// Gets or sets base type required
        [NotNull]
        public System.Type BaseType { get; private set; }
    }

    /// <summary>
    ///   Tells the code analysis engine if the parameter is completely handled when the invoked
    ///   method is on stack. If the parameter is a delegate, indicates that delegate is executed
    ///   while the method is executed. If the parameter is an enumerable, indicates that it is
    ///   enumerated while the method is executed.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class InstantHandleAttribute : System.Attribute
    {
    }

    /// <summary>
    /// This marks a method without observable side effects, so analysis can warn when its result is
    /// ignored.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public sealed class PureAttribute : System.Attribute
    {
    }

    /// <summary>
    /// This marks an extension method whose body serves as a source template for code completion.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public sealed class SourceTemplateAttribute : System.Attribute
    {
    }

    /// <summary>
    /// The AspMvc markers below tell tooling that a string names a master page, model type, view,
    /// template or component, so it can be resolved to a file.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class AspMvcMasterAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class AspMvcModelTypeAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Method | System.AttributeTargets.Parameter)]
    public sealed class AspMvcPartialViewAttribute : System.Attribute
    {
    }

    /// <summary>
    /// Applied to a class or method, this silences view-resolution errors for the marked code.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Method)]
    public sealed class AspMvcSuppressViewErrorAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class AspMvcDisplayTemplateAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class AspMvcEditorTemplateAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class AspMvcTemplateAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Method | System.AttributeTargets.Parameter)]
    public sealed class AspMvcViewAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class AspMvcViewComponentAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Method | System.AttributeTargets.Parameter)]
    public sealed class AspMvcViewComponentViewAttribute : System.Attribute
    {
    }

    /// <summary>
    /// This marks a property or parameter whose value selects an MVC action.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property | System.AttributeTargets.Parameter)]
    public sealed class AspMvcActionSelectorAttribute : System.Attribute
    {
    }

    /// <summary>
    /// The string names a Razor section.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method | System.AttributeTargets.Parameter)]
    public sealed class RazorSectionAttribute : System.Attribute
    {
    }

    /// <summary>
    /// This states how the marked member touches its collection. The value is fixed when the
    /// attribute is applied and cannot change afterwards.
    /// </summary>
    [System.AttributeUsage(
        System.AttributeTargets.Constructor |
        System.AttributeTargets.Method |
        System.AttributeTargets.Property)]
    public sealed class CollectionAccessAttribute : System.Attribute
    {
        /// <summary>
        /// The access kind is stored as given, with no validation.
        /// </summary>
        public CollectionAccessAttribute(CollectionAccessType collectionAccessType)
        {
            CollectionAccessType = collectionAccessType;
        }

        public CollectionAccessType CollectionAccessType { get; private set; }
    }

    /// <summary>
    ///   Indicates that the marked method is assertion method, i.e. it halts control flow if
    ///   one of the conditions is satisfied. To set the condition, mark one of the parameters 
    ///   with <see cref="AssertionConditionAttribute"/> attribute.
    /// </summary>
    /// <seealso cref="AssertionConditionAttribute"/>
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public sealed class AssertionMethodAttribute : System.Attribute
    {
    }

    /// <summary>
    ///   Indicates the condition parameter of the assertion method. The method itself should be
    ///   marked by <see cref="AssertionMethodAttribute"/> attribute. The mandatory argument of
    ///   the attribute is the assertion type.
    /// </summary>
    /// <seealso cref="AssertionMethodAttribute"/>
    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class AssertionConditionAttribute : System.Attribute
    {
        /// @param conditionType Specifies condition type.
        public AssertionConditionAttribute(AssertionConditionType conditionType)
        {
            // Execution is assumed to halt when the argument fails this condition.
            ConditionType = conditionType;
        }

        /// Specifies assertion type. If the assertion method argument satisfies the condition,
		/// then the execution continues. Otherwise, execution is assumed to be halted.
        public AssertionConditionType ConditionType { get; private set; }
    }

    /// <summary>
    /// Existing uses still compile but raise a warning. The message names the annotation to use
    /// instead.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method)]
    [System.Obsolete("Use [ContractAnnotation('=> halt')] instead")]
    public sealed class TerminatesProgramAttribute : System.Attribute
    {
    }
    
    /// <summary>
    /// This marks a method that passes LINQ sequences through without enumerating them itself.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public sealed class LinqTunnelAttribute : System.Attribute
    {
    }

    /// <summary>
    /// The enumerable parameter is not enumerated, so analysis will not warn of multiple
    /// enumeration.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class NoEnumerationAttribute : System.Attribute
    {
    }

    /// <summary>
    /// The string argument is a regular expression, so tooling can highlight and check it.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class RegexPatternAttribute : System.Attribute
    {
    }

    /// <summary>
    /// The XAML pair links an items control to the property that binds its items.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed class XamlItemsControlAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Property)]
    public sealed class XamlItemBindingOfItemsControlAttribute : System.Attribute
    {
    }

    /// <summary>
    /// The Asp data-field markers tell tooling a string names one data field or several.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method | System.AttributeTargets.Property)]
    public sealed class AspDataFieldAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Method | System.AttributeTargets.Property)]
    public sealed class AspDataFieldsAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Property)]
    public sealed class AspMethodPropertyAttribute : System.Attribute
    {
    }

    /// <summary>
    /// Only the flag below is carried. It controls whether constructors count as referenced.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public sealed class AspTypePropertyAttribute : System.Attribute
    {
        /// @param createConstructorReferences Specify whether constructors should be referenced or not
        public AspTypePropertyAttribute(bool createConstructorReferences)
        {
            CreateConstructorReferences = createConstructorReferences;
        }

        /// <summary>
        /// Determine whether constructors should be marked as being referenced or not
        /// </summary>
        public bool CreateConstructorReferences { get; private set; }
    }

    /// <summary>
    /// The Razor markers below mark helpers, layout properties and the methods, with their
    /// parameters, that write output.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public sealed class RazorHelperCommonAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Property)]
    public sealed class RazorLayoutAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Method)]
    public sealed class RazorWriteLiteralMethodAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Method)]
    public sealed class RazorWriteMethodAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class RazorWriteMethodParameterAttribute : System.Attribute
    {
    }
}
