using System;

namespace BelneVel.CoreUtil.Attributes
{
    /// <summary>
    /// Marks a class or member that the code coverage of the automatic tests leaves out (views, view models and
    /// benchmarks that need the running host).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Constructor | AttributeTargets.Event, Inherited = false)]
    public sealed class ExcludeFromCodeCoverageAttribute : Attribute
    {
    }
}
