namespace BelneVel.CoreUtil.Attributes
{
    using System;

    /// <summary>
    /// The marked string or collection may be empty.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class CanBeEmptyAttribute : Attribute
    {
    }
}
