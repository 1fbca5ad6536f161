namespace BelneVel.Krl2.Annotations {
    using System;

    /// <summary>
    ///   ASP.NET MVC attribute.<br />
    ///   Allows disabling inspections for MVC views within a class or a method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method), System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class AspMvcSuppressViewErrorAttribute : Attribute {
    }
}
