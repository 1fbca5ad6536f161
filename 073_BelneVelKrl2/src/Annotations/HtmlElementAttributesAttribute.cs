namespace BelneVel.Krl2.Annotations {
    using System;

    /// <summary>
    ///   ASP.NET MVC attribute. Describes dynamic element attributes. Use this attribute for custom wrappers similar to
    ///   <c>System.Web.Mvc.Html.InputExtensions.TextBoxFor(HtmlHelper, Expression, IDictionary, String)</c>
    /// </summary>
    [AttributeUsage(AttributeTargets.Property |
                    AttributeTargets.Field |
                    AttributeTargets.Parameter), System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class HtmlElementAttributesAttribute : Attribute {
        /// <summary>
        /// The parameterless form leaves Name null, so readers must handle a missing name.
        /// </summary>
        public HtmlElementAttributesAttribute() {
        }

        /// <summary>
        /// The name is stored as given, and the private setter keeps it fixed afterwards.
        /// </summary>
        public HtmlElementAttributesAttribute(string name) {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
