namespace BelneVel.CoreUtil.Attributes
{
    using System;

    /// <summary>
    /// The marked value may be null.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class CanBeNullAttribute : Attribute
    {
    }
}
