namespace BelneVel.Krl2.Annotations {
    using System;

    /// <summary>
    ///   ASP.NET MVC attribute. Indicates that a parameter is a markup section.<br />
    ///   Use this attribute for custom wrappers similar to
    ///   <c>System.Web.WebPages.WebPageBase.RenderSection(String)</c>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter), System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class RazorSectionAttribute : Attribute {
    }
}
