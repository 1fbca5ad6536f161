namespace BelneVel.Krl2.Annotations {
    using System;

    /// <summary>
    ///   ASP.NET MVC attribute. Indicates that a parameter or property is an MVC model type. Use this attribute for custom
    ///   wrappers similar to
    ///   <c>System.Web.Mvc.Controller.View(String, String)</c>
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter), System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class AspMvcModelTypeAttribute : Attribute {
    }
}
