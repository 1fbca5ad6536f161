// Stand-in for the ConsoLovers console toolkit (not served as a package): only the members this code calls.
namespace ConsoLovers.ConsoleToolkit.Core.CommandLineArguments
{
    using System;
    using System.Collections.Generic;

    public interface ICommand
    {
        void Execute();
    }

    /// <summary>A command with the arguments the engine maps from the rest of the command line.</summary>
    public interface ICommand<T> : ICommand
    {
        T Arguments { get; set; }
    }

    /// <summary>Writes the help of the application's arguments, or of the command or argument named after it.</summary>
    public class HelpCommand : ICommand
    {
        internal Type ArgumentsType { get; set; }

        internal IList<string> Topics { get; set; } = new List<string>();

        internal CommandLineEngine Engine { get; set; }

        public void Execute()
        {
            (this.Engine ?? new CommandLineEngine()).WriteHelp(this.ArgumentsType, this.Topics, new ConsoLovers.ConsoleToolkit.Core.ConsoleProxy());
        }
    }

    /// <summary>What a help provider is asked to write for.</summary>
    public class TypeHelpRequest
    {
        public TypeHelpRequest(Type type)
        {
            this.Type = type;
        }

        public Type Type { get; }
    }

    /// <summary>Writes the text before and after the generated help of a type.</summary>
    public class TypeHelpProvider
    {
        protected ConsoLovers.ConsoleToolkit.Core.IConsole Console { get; } = new ConsoLovers.ConsoleToolkit.Core.ConsoleProxy();

        public virtual void WriteTypeHeader(TypeHelpRequest helpRequest)
        {
        }

        public virtual void WriteTypeFooter(TypeHelpRequest helpRequest)
        {
        }

        protected void WriteSeparator(char character)
        {
            this.Console.WriteLine(new string(character, Math.Max(1, this.Console.WindowWidth - 1)));
        }
    }

    /// <summary>An invalid command line.</summary>
    [Serializable]
    public class CommandLineArgumentException : Exception
    {
        public CommandLineArgumentException(string message)
            : base(message)
        {
        }
    }

    /// <summary>One argument of the command line: its name, its value (null for a switch) and its position.</summary>
    public class CommandLineArgument
    {
        public string Name { get; set; }

        public string Value { get; set; }

        public int Index { get; set; }

        public string OriginalString { get; set; }
    }

    public class CommandLineArgumentEventArgs : EventArgs
    {
        public CommandLineArgumentEventArgs(CommandLineArgument argument)
        {
            this.Argument = argument;
        }

        public CommandLineArgument Argument { get; }
    }
}
