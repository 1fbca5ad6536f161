namespace BelneVel.Krl2.Annotations {
    using System;

    /// <summary>
    ///   ASP.NET MVC attribute. Indicates that a parameter or property is an MVC area.<br />
    ///   Use this attribute for custom wrappers, similar to <c>Html.Action(actionName)</c>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter), System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class AspMvcAreaAttribute : Attribute {
        /// <summary>
        /// Without an argument, AnonymousProperty stays null.
        /// </summary>
        public AspMvcAreaAttribute() {
        }

        /// <summary>
        /// Stored unchanged, and the private setter fixes the value after construction.
        /// </summary>
        public AspMvcAreaAttribute(string anonymousProperty) {
            AnonymousProperty = anonymousProperty;
        }

        public string AnonymousProperty { get; private set; }
    }
}
