namespace BelneVel.Krl2.Annotations {
    using System;

    /// <summary> ASP.NET MVC attribute. Indicates that a parameter is an MVC view. Use this attribute for custom wrappers similar to <c>System.Web.Mvc.Controller.View(Object)</c>. </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter), System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class AspMvcViewAttribute : Attribute {
    }
}
