namespace BelneVel.CoreUtil.CommandLineArguments
{
    using System;

    /// <summary>
    /// A boolean property that is true when the switch <c>-name</c> (or <c>/name</c>) is given.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class OptionAttribute : CommandLineAttributeBase
    {
        public OptionAttribute()
            : base(null, null)
        {
        }

        public OptionAttribute(string name, params string[] aliases)
            : base(name, aliases)
        {
        }
    }
}
