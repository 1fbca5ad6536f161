namespace BelneVel.CoreUtil.Attributes
{
    using System;

    /// <summary>
    /// Names an exception the marked member may throw.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property, AllowMultiple = true)]
    public sealed class ThrowsAttribute : Attribute
    {
        public ThrowsAttribute(Type exceptionType)
        {
            this.ExceptionType = exceptionType;
        }

        public Type ExceptionType { get; }
    }
}
