namespace BelneVel.Krl2.Annotations {
    using System;

    /// <summary>
    ///   Indicates that the marked method unconditionally terminates control flow execution.<br />
    ///   For example, it could unconditionally throw exception
    /// </summary>
    [Obsolete("Use [ContractAnnotation('=> halt')] instead")]
    [AttributeUsage(AttributeTargets.Method), System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class TerminatesProgramAttribute : Attribute {
    }
}
