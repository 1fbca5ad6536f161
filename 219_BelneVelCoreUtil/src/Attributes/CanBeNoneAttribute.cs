namespace BelneVel.CoreUtil.Attributes
{
    using System;

    /// <summary>
    /// The marked enumeration value may be its None member.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class CanBeNoneAttribute : Attribute
    {
    }
}
