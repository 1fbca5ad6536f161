namespace BelneVel.Krl2.Annotations {
    using System;

    /// <summary>
    ///   This annotation prevents Resharper from reordering of the annotated entity
    /// </summary>
    [AttributeUsage(AttributeTargets.All), System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class NoReorder : Attribute {
    }
}
