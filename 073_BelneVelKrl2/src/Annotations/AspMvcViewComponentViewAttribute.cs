namespace BelneVel.Krl2.Annotations {
    using System;

    /// <summary>
    ///   ASP.NET MVC attribute.<br />
    ///   Indicates that a parameter or property is a MVC view component view.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter), System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class AspMvcViewComponentViewAttribute : Attribute {
    }
}
