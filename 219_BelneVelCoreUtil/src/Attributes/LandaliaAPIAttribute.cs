namespace BelneVel.CoreUtil.Attributes
{
    using System;

    /// <summary>
    /// Marks a member as part of the public programming interface used by the named consumer.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class LandaliaAPIAttribute : Attribute
    {
        public LandaliaAPIAttribute(string consumer)
        {
            this.Consumer = consumer;
        }

        public string Consumer { get; }
    }
}
