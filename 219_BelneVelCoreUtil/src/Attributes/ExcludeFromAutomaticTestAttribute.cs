namespace BelneVel.CoreUtil.Attributes
{
    using System;

    /// <summary>
    /// Excludes the marked code from generated automatic tests.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class ExcludeFromAutomaticTestAttribute : Attribute
    {
        public ExcludeFromAutomaticTestAttribute()
        {
        }

        public ExcludeFromAutomaticTestAttribute(string reason)
        {
            this.Reason = reason;
        }

        public string Reason { get; }
    }
}
