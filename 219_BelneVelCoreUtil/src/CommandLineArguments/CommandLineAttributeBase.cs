namespace BelneVel.CoreUtil.CommandLineArguments
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A name under which a property is given on the command line, and its aliases. Without a name
    /// the property's own name is used.
    /// </summary>
    public abstract class CommandLineAttributeBase : Attribute
    {
        protected CommandLineAttributeBase(string name, string[] aliases)
        {
            this.Name = name;
            this.Aliases = aliases ?? new string[0];
        }

        public string Name { get; set; }

        public string[] Aliases { get; set; }

        internal IEnumerable<string> GetNames(string propertyName)
        {
            return new[] { this.Name ?? propertyName }.Concat(this.Aliases);
        }
    }
}
