namespace BelneVel.Krl2.Annotations {
    using System;

    /// <summary>
    ///   ASP.NET MVC attribute. Indicates that a parameter or property is an MVC action.<br />
    ///   Use this attribute for custom wrappers, similar to <c>Html.Action(actionName)</c>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter), System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class AspMvcActionAttribute : Attribute {
        /// <summary>
        /// Without an argument, AnonymousProperty stays null.
        /// </summary>
        public AspMvcActionAttribute() {
        }

        /// <summary>
        /// Keeps the property name exactly as passed, with no null or empty check.
        /// </summary>
        public AspMvcActionAttribute(string anonymousProperty) {
            AnonymousProperty = anonymousProperty;
        }

        public string AnonymousProperty { get; private set; }
    }
}
