namespace BelneVel.CoreUtil.Attributes
{
    using System;

    /// <summary>
    /// The marked value must not be the given one.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = true)]
    public sealed class MustNotHaveValueAttribute : Attribute
    {
        public MustNotHaveValueAttribute(string value)
        {
            this.Value = value;
        }

        public string Value { get; }
    }
}
