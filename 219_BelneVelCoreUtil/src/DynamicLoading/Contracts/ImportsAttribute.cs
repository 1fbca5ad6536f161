using System;

namespace BelneVel.CoreUtil.DynamicLoading.Contracts
{
    /// <summary>
    /// Marks a property that the dynamic loader fills with the loaded instances of its type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ImportsAttribute : Attribute
    {
    }
}
