namespace BelneVel.Krl2.Annotations {
    using System;

    /// <summary>
    /// ASP.NET attribute. Applied to a method or property that represents a data source control.<br />
    /// This could be a method that is invoked by name on a control via the DataSourceID property. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class AspDataFieldAttribute : Attribute {
    }

    /// <summary>
    /// ASP.NET attribute. Applied to a method or property that returns a collection of available data fields for a given data source control.<br />
    /// Can refer to an IEnumerable or IListSource that represents the collection of fields, or to a method on a data source.  
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class AspDataFieldsAttribute : Attribute {
    }

    /// <summary>
    /// ASP.NET attribute. Applied to a property of a style, used in a data-bound control definition, that exposes other methods or properties by name.<br />
    /// Used so Visual Studio can provide design-time assistance in writing these style properties (they are typically specified via a "Properties" dialog).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class AspMethodPropertyAttribute : Attribute {
    }

    /// <summary>
    /// ASP.NET attribute. When applied to a control, applies a required attribute for any page templates using this control.<br />
    /// Used for controls that require a particular HttpModule to be registered in the web.config, for example.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class AspRequiredAttributeAttribute : Attribute {
        /// <summary>
        /// Repeatable on a class, one instance per required attribute. NotNull is an analysis hint
        /// only, and this constructor does no check, so a null argument reaches the property
        /// unchanged.
        /// </summary>
        public AspRequiredAttributeAttribute([NotNull] string attribute) {
            Attribute = attribute;
        }

        /// <summary>
        /// Inside this class the simple name Attribute refers to this property, not to
        /// System.Attribute.
        /// </summary>
        public string Attribute { get; private set; }
    }

    /// <summary>
    /// ASP.NET attribute. Applied to a string property to indicate that the editor should provide a type-picker for this property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class AspTypePropertyAttribute : Attribute {
        /// <summary>
        /// The flag is fixed at construction. When it is true, the editor adds a constructor
        /// reference for the type typed into the property.
        /// </summary>
        public AspTypePropertyAttribute(bool createConstructorReferences) {
            CreateConstructorReferences = createConstructorReferences;
        }

        /// <summary> If true, a constructor reference will be added for the type that is typed-in for the property. </summary>
        public bool CreateConstructorReferences { get; private set; }
    }
}
