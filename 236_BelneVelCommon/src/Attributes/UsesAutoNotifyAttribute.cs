using System;

namespace BelneVel.Common.Attributes
{
    /// <summary>
    /// Switches on the automatic notification of dependent properties (<see cref="PropertyDependsOnAttribute"/>).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class UsesAutoNotifyAttribute : Attribute
    {
    }
}
