using System;

namespace BelneVel.Krl2.Annotations
{
    /// <summary>
    /// Indicates that no item of the marked collection (or of the task's result) can be <c>null</c>.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property |
        AttributeTargets.Delegate | AttributeTargets.Field)]
    public sealed class ItemNotNullAttribute : Attribute
    {
    }
}
