namespace BelneVel.CoreUtil.CommandLineArguments
{
    using System;

    /// <summary>
    /// One value of an enumeration property, chosen by the switch <c>-name</c>; the name is the
    /// enumeration member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public sealed class CommandAttribute : CommandLineAttributeBase
    {
        public CommandAttribute(string name, params string[] aliases)
            : base(name, aliases)
        {
        }

        /// <summary>
        /// The command is taken when no other command of the property is given.
        /// </summary>
        public bool Optional { get; set; }
    }
}
