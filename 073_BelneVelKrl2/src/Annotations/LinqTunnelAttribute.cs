namespace BelneVel.Krl2.Annotations {
    using System;

    /// <summary>Indicates that method is pure LINQ method, with postponed enumeration (like Enumerable.Select, .Where)</summary>
    [AttributeUsage(AttributeTargets.Method), System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class LinqTunnelAttribute : Attribute {
    }
}
