namespace BelneVel.CoreUtil.Attributes
{
    using System;

    /// <summary>
    /// The marked enumeration value may be its Unknown member.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class CanBeUnknownAttribute : Attribute
    {
    }
}
