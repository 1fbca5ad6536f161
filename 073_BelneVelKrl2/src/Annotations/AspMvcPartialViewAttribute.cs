namespace BelneVel.Krl2.Annotations {
    using System;

    /// <summary>
    ///   ASP.NET MVC attribute. Indicates that a parameter or method is an MVC partial view.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter), System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class AspMvcPartialViewAttribute : Attribute {
    }
}
