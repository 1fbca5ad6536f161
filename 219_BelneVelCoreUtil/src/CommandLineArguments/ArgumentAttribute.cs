namespace BelneVel.CoreUtil.CommandLineArguments
{
    using System;

    /// <summary>
    /// A property set from an argument <c>name=value</c>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ArgumentAttribute : CommandLineAttributeBase
    {
        public ArgumentAttribute()
            : base(null, null)
        {
        }

        public ArgumentAttribute(string name, params string[] aliases)
            : base(name, aliases)
        {
        }

        public bool Required { get; set; }

        /// <summary>
        /// Removes quotation marks around the value.
        /// </summary>
        public bool TrimQuotation { get; set; }
    }
}
