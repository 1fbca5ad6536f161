namespace BelneVel.Krl2.Annotations {
    using System;

    /// <summary>
    /// Razor attribute. Indicates a namespace that is imported into Razor pages.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class RazorImportNamespaceAttribute : Attribute {
        /// <summary>
        /// Repeatable on the assembly, one instance per imported namespace. The name is stored
        /// without validation.
        /// </summary>
        public RazorImportNamespaceAttribute(string name) {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// Razor attribute. Indicates a type and field name that are injected into Razor pages.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class RazorInjectionAttribute : Attribute {
        /// <summary>
        /// Arguments come type first, then field name, while the properties are declared in the
        /// opposite order. Keep call sites in argument order.
        /// </summary>
        public RazorInjectionAttribute(string type, string fieldName) {
            Type = type;
            FieldName = fieldName;
        }

        public string FieldName { get; private set; }

        /// <summary>
        /// Inside this class, Type names this string property, not System.Type. Qualify the name if
        /// a System.Type is ever needed here.
        /// </summary>
        public string Type { get; private set; }
    }

    /// <summary>
    /// Razor attribute. Indicates that a method does not contain any markup and therefore the Razor parser does not need to be switched back to markup parsing at the start of the method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class RazorHelperCommonAttribute : Attribute {
    }

    /// <summary>
    /// Razor attribute. Indicates how methods that render markup inside the property should modify the output.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class RazorLayoutAttribute : Attribute {
    }

    /// <summary>
    /// Razor attribute. Identifies a method that handles emitting markup to the Razor output.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class RazorWriteLiteralMethodAttribute : Attribute {
    }

    /// <summary>
    /// Razor attribute. Identifies a method that handles markup conditionally based on the parameter passed in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class RazorWriteMethodAttribute : Attribute {
    }

    /// <summary>
    /// Razor attribute. Identifies a parameter of a method that assists with emitting markup. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class RazorWriteMethodParameterAttribute : Attribute {
    }
}
