namespace BelneVel.Krl2.Annotations {
    using System;

    /// <summary>
    /// ASP.NET attribute. Indicates that a control should be added as a certain child control type on a parent control.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class AspChildControlTypeAttribute : Attribute {
        /// <summary>
        /// Repeatable on a class, one instance per tag name. Tag name and type are stored without
        /// checks, so either can be null.
        /// </summary>
        public AspChildControlTypeAttribute(string tagName, Type controlType) {
            TagName = tagName;
            ControlType = controlType;
        }

        /// <summary> The type to instantiate for the given element and add as a child of the parent control. </summary>
        public Type ControlType { get; private set; }
    
        /// <summary> The tag name (regardless of namespace prefix) that triggers the use of this control type as a child. </summary>
        public string TagName { get; private set; }
    }
}
