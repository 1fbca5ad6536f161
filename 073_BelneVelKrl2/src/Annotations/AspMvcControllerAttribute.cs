namespace BelneVel.Krl2.Annotations {
    using System;

    /// <summary>
    ///   ASP.NET MVC attribute. Indicates that a parameter or property is an MVC controller.<br />
    ///   Use this attribute for custom wrappers, similar to <c>Html.Action(actionName)</c>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter), System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class AspMvcControllerAttribute : Attribute {
        /// <summary>
        /// Without an argument, AnonymousProperty stays null.
        /// </summary>
        public AspMvcControllerAttribute() {
        }

        /// <summary>
        /// Stored unchanged with no validation, so readers must allow null and empty names.
        /// </summary>
        public AspMvcControllerAttribute(string anonymousProperty) {
            AnonymousProperty = anonymousProperty;
        }

        public string AnonymousProperty { get; private set; }
    }
}
