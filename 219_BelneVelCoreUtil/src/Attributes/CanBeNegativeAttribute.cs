namespace BelneVel.CoreUtil.Attributes
{
    using System;

    /// <summary>
    /// The marked number may be negative.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class CanBeNegativeAttribute : Attribute
    {
    }
}
