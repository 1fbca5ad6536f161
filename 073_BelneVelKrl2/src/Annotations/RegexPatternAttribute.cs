namespace BelneVel.Krl2.Annotations {
    using System;

    /// <summary>
    ///   Indicates that parameter is regular expression pattern.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter), System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class RegexPatternAttribute : Attribute {
    }
}
