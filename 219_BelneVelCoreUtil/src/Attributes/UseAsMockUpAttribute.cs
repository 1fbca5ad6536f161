namespace BelneVel.CoreUtil.Attributes
{
    using System;

    /// <summary>
    /// Marks the constructor that automatic tests use to create a mock-up instance.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor)]
    public sealed class UseAsMockUpAttribute : Attribute
    {
    }
}
