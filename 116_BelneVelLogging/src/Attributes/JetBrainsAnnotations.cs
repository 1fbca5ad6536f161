using System;

namespace BelneVel.Logging.Attributes
{

    /// <summary>
    /// Can be appllied to symbols of types derived from IEnumerable as well as to symbols of Task
    /// and Lazy classes to indicate that the value of a collection item, of the Task.Result property
    /// or of the Lazy.Value property can be null.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Delegate)]
    sealed class ItemCanBeNullAttribute : Attribute
    {
        
    }

    /// <summary>
    /// Can be applied to symbols of types derived from IEnumerable as well as to symbols of Task and
    /// Lazy classes to indicate that the value of a collection item, of the Task.Result property or
    /// of the Lazy.Value property can never be null.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Delegate)]
    sealed class ItemNotNullAttribute : Attribute
    {
        
    }

    /// <summary>
    /// Indicates that the value of the marked element could be <c>null</c> sometimes, so the check for <c>null</c> is necessary before its usage.
    /// 
    /// <example><code>
    /// [CanBeNull] public object Test() { return null; }
    /// public void UseTest() {
    ///   var p = Test();
    ///   var s = p.ToString(); // Warning: Possible 'System.NullReferenceException'
    /// }
    /// </code></example>
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field | AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Event | AttributeTargets.GenericParameter)]
    sealed class CanBeNullAttribute : Attribute
    {
        
    }


    /// <summary>
    /// Indicates that the value of the marked element can never be <c>null</c>.<para/>
    /// 
    /// <example><code>
    /// [NotNull] public object Foo() {
    ///   return null; // Warning: Possible 'null' assignment
    /// }
    /// </code></example>
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field | AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Event | AttributeTargets.GenericParameter)]
    sealed class NotNullAttribute : Attribute
    {
        
    }

    /// <summary>
    /// Denotes contract for methods that behave like String.Format method, e.g.<para/><code>void
    /// LogFormat(string format, params object[] args)</code>.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Delegate)]
    sealed class StringFormatMethodAttribute : Attribute
    {
        /// <summary>
        /// Denotes the method that behaves like String.Format method, e.g.<para/>
        /// <code>void LogFormat(string format, params object[] args)</code>.
        /// </summary>
        /// <param name="formatParameterName">The name of the parameter which contains the string format.</param>
        public StringFormatMethodAttribute([NotNull] string formatParameterName)
        {
            // Holds the parameter name as written. LoggerBase passes "message", which must match
            // its format parameter's name for the pairing with args to hold.
            FormatParameterName = formatParameterName;
        }

        /// <summary>
        /// The name of the parameter which contains the string format, e.g. "format".
        /// <example><code>void LogFormat([StringFormat] string format, params object[] args);</code></example>
        /// <para/>
        /// </summary>
        [NotNull]
        public string FormatParameterName { get; private set; }
    }

    /// <summary>
    /// Indicates that the values of the marked element are supplied by the named provider.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = true)]
    sealed class ValueProviderAttribute : Attribute
    {
        /// <summary>
        /// AllowMultiple is set, so one element can carry several names.
        /// </summary>
        public ValueProviderAttribute([NotNull] string name)
        {
            // NotNull here is metadata only; nothing rejects a null at runtime.
            Name = name;
        }

        [NotNull]
        public string Name { get; private set; }
    }

    /// <summary>
    /// Indicates that the marked parameter takes the name of one of the caller's parameters.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    sealed class InvokerParameterNameAttribute : Attribute
    {
        
    }

    /// <summary>
    /// Indicates that the marked method raises property change notifications, optionally naming
    /// the parameter that holds the property name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
        
        /// <summary>
        /// The parameterless form leaves ParameterName null, matching its CanBeNull mark.
        /// </summary>
        public NotifyPropertyChangedInvocatorAttribute() {}

        public NotifyPropertyChangedInvocatorAttribute([NotNull] string parameterName)
        {
            ParameterName = parameterName;
        }

        [CanBeNull]
        public string ParameterName { get; private set; }
    }

    /// <summary>
    /// Describes how the marked method transforms its inputs (parameters, <b>this</b> instance, or
    /// its fields/properties) to its output (return value, parameters, field or property of
    /// <b>this</b> instance).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    sealed class ContractAnnotationAttribute : Attribute
    {
        /// <summary>
        /// Chains to the two-argument form with forceFullStates false.
        /// </summary>
        public ContractAnnotationAttribute([NotNull] string contract)
            :this(contract, false)
        {}

        public ContractAnnotationAttribute([NotNull] string contract, bool forceFullStates)
        {
            // Properties have private setters and are assigned only in constructors, so each value
            // is fixed once the attribute is built.
            Contract = contract;
            ForceFullStates = forceFullStates;
        }

        [NotNull]
        public string Contract { get; private set; }

        /// <summary>
        /// Whether the states of the contract are to be treated as fully defined.
        /// </summary>
        public bool ForceFullStates { get; private set; }
    }

    /// <summary>
    /// Indicates that marked element could be localized or not.
    /// 
    /// <example><code>
    /// [LocalizationRequiredAttribute(true)]
    /// public class Foo {
    ///   private string str = "my string"; // Warning: Localizable string
    /// }
    /// </code></example>
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    sealed class LocalizationRequiredAttribute : Attribute
    {
        /// <summary>
        /// The parameterless form means Required is true.
        /// </summary>
        public LocalizationRequiredAttribute()
            : this(true)
        {}

        public LocalizationRequiredAttribute(bool required)
        {
            Required = required;
        }

        public bool Required { get; private set; }
    }

    /// <summary>
    /// Indicates that values of the marked type should not be compared with equality operators.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface)]
    sealed class CannotApplyEqualityOperatorAttribute : Attribute
    {
        
    }

    /// <summary>
    /// Indicates that types marked with the attribute must derive from the specified base type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    [BaseTypeRequired(typeof(Attribute))]
    sealed class BaseTypeRequiredAttribute : Attribute
    {
        /// <summary>
        /// The class carries BaseTypeRequired itself with typeof(Attribute), so types marked with
        /// it are expected to derive from Attribute.
        /// </summary>
        public BaseTypeRequiredAttribute([NotNull] Type baseType)
        {
            BaseType = baseType;
        }

        [NotNull]
        public Type BaseType { get; private set; }
    }
}
