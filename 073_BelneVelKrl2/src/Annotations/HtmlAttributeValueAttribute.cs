namespace BelneVel.Krl2.Annotations {
    using System;

    /// <summary>
    ///   ASP.NET MVC attribute. Describes HTML attribute value. Use this attribute for custom wrappers similar to
    ///   <c>System.Web.Mvc.Html.InputExtensions.TextBoxFor(HtmlHelper, Expression, IDictionary, String)</c>
    /// </summary>
    [AttributeUsage(AttributeTargets.Property |
                    AttributeTargets.Field |
                    AttributeTargets.Parameter), System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class HtmlAttributeValueAttribute : Attribute {
        /// <summary>
        /// NotNull is only an analysis hint here. Nothing checks the argument, so a null name is
        /// stored as is.
        /// </summary>
        public HtmlAttributeValueAttribute([NotNull] string name) {
            Name = name;
        }

        [NotNull]
        public string Name { get; private set; }
    }
}
