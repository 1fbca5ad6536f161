namespace BelneVel.CoreUtil.Attributes
{
    using System;

    /// <summary>
    /// Excludes the marked code (e.g. view models of debug panels) from the code coverage report.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Constructor | AttributeTargets.Event, Inherited = false)]
    public sealed class ExcludeFromCodeCoverageAttribute : Attribute
    {
    }
}
