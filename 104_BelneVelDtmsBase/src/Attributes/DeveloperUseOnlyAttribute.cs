using System;

namespace BelneVel.Dtms.Base.Attributes
{
    /// <summary>
    /// Description:<P />
    /// Used to mark methods or classes as development only. Fdt API, or parts of
    /// it, are not available. Dummy implementations are in place instead.<P />
    /// Documents:<P />
    /// - Plc Designer Software User Manual<P />
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    [CLSCompliant(false)]
    public sealed class DeveloperUseOnlyAttribute : Attribute
    { }
}
