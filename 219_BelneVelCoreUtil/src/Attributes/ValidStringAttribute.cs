namespace BelneVel.CoreUtil.Attributes
{
    using System;

    /// <summary>
    /// The marked string must match the given regular expression.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class ValidStringAttribute : Attribute
    {
        public ValidStringAttribute(string pattern)
        {
            this.Pattern = pattern;
        }

        public string Pattern { get; }
    }
}
