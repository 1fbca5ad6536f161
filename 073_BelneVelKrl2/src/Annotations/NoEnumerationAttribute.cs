namespace BelneVel.Krl2.Annotations {
    using System;

    /// <summary>Indicates that IEnumerable, passed as parameter, is not enumerated.</summary>
    [AttributeUsage(AttributeTargets.Parameter), System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class NoEnumerationAttribute : Attribute {
    }
}
