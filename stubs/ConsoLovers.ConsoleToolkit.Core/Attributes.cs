// Stand-in for the ConsoLovers console toolkit (not served as a package): only the members this code calls.
namespace ConsoLovers.ConsoleToolkit.Core.CommandLineArguments
{
    using System;

    /// <summary>A property filled from the command line, found by its name or one of its aliases (case ignored).</summary>
    public abstract class CommandLineAttribute : Attribute
    {
        protected CommandLineAttribute(string name, string[] aliases)
        {
            this.Name = name;
            this.Aliases = aliases ?? new string[0];
        }

        public string Name { get; }

        public string[] Aliases { get; }

        public bool Required { get; set; }
    }

    /// <summary>A named value (<c>name=value</c>); with <see cref="Index"/> also a plain value at that position.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ArgumentAttribute : CommandLineAttribute
    {
        public ArgumentAttribute(string name, params string[] aliases)
            : base(name, aliases)
        {
        }

        public int Index { get; set; } = -1;

        public bool TrimQuotation { get; set; }
    }

    /// <summary>A switch (<c>-name</c>) that sets a boolean property.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class OptionAttribute : CommandLineAttribute
    {
        public OptionAttribute(string name, params string[] aliases)
            : base(name, aliases)
        {
        }
    }

    /// <summary>A command: a property whose type is an <see cref="ICommand"/>, chosen by the first argument.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class CommandAttribute : CommandLineAttribute
    {
        public CommandAttribute(string name, params string[] aliases)
            : base(name, aliases)
        {
        }

        /// <summary>The command that runs when the first argument names no command.</summary>
        public bool IsDefaultCommand { get; set; }
    }

    /// <summary>The help text of a command, argument or option.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class)]
    public sealed class HelpTextAttribute : Attribute
    {
        public HelpTextAttribute(string text)
        {
            this.Text = text;
        }

        public string Text { get; }

        /// <summary>Arguments of a type are listed in the help by descending priority (0 by default).</summary>
        public int Priority { get; set; }
    }

    /// <summary>The <see cref="TypeHelpProvider"/> that writes the header and footer of a type's help.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class HelpTextProviderAttribute : Attribute
    {
        public HelpTextProviderAttribute(Type providerType)
        {
            this.ProviderType = providerType;
        }

        public Type ProviderType { get; }
    }
}
