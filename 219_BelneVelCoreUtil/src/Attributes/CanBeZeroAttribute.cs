namespace BelneVel.CoreUtil.Attributes
{
    using System;

    /// <summary>
    /// The marked number may be zero.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class CanBeZeroAttribute : Attribute
    {
    }
}
