// Stand-in for the ConsoLovers console toolkit (not served as a package): only the members this code calls.
namespace ConsoLovers.ConsoleToolkit.Core
{
    using System;
    using System.Linq;
    using System.Reflection;

    using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;

    /// <summary>An application started with the command line.</summary>
    public interface IApplication
    {
        void Run(string[] args);
    }

    /// <summary>
    /// A console application for the arguments class <typeparamref name="T"/>: maps the command line, runs the command
    /// it names (or <see cref="RunWith"/> without one) and hands exceptions to <see cref="HandleException"/>; after an
    /// invalid command line it writes the help.
    /// </summary>
    public abstract class ConsoleApplication<T> : IApplication where T : class
    {
        protected ConsoleApplication(ICommandLineEngine commandLineEngine)
        {
            this.CommandLineEngine = commandLineEngine ?? throw new ArgumentNullException(nameof(commandLineEngine));
        }

        public ICommandLineEngine CommandLineEngine { get; }

        public IConsole Console { get; } = new ConsoleProxy();

        public T Arguments { get; private set; }

        public abstract void RunWith(T arguments);

        /// <summary>Returns whether the exception was handled; an exception not handled is thrown on.</summary>
        public virtual bool HandleException(Exception exception)
        {
            return false;
        }

        public void Run(string[] args)
        {
            var title = this.GetType().GetCustomAttribute<ConsoleWindowTitleAttribute>();
            if (title != null && !System.Console.IsOutputRedirected)
            {
                System.Console.Title = title.Title;
            }

            try
            {
                this.CommandLineEngine.UnhandledCommandLineArgument += this.OnUnhandledCommandLineArgument;
                try
                {
                    this.Arguments = this.CommandLineEngine.Map<T>(args);
                }
                finally
                {
                    this.CommandLineEngine.UnhandledCommandLineArgument -= this.OnUnhandledCommandLineArgument;
                }

                var command = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.GetCustomAttribute<CommandAttribute>() != null)
                    .Select(p => p.GetValue(this.Arguments) as ICommand)
                    .FirstOrDefault(c => c != null);
                if (command != null)
                {
                    command.Execute();
                }
                else
                {
                    this.RunWith(this.Arguments);
                }
            }
            catch (Exception exception)
            {
                if (!this.HandleException(exception))
                {
                    throw;
                }

                if (exception is CommandLineArgumentException)
                {
                    this.Console.WriteLine();
                    this.CommandLineEngine.WriteHelp(typeof(T), new string[0], this.Console);
                }
            }
        }

        protected virtual void OnUnhandledCommandLineArgument(object sender, CommandLineArgumentEventArgs e)
        {
        }
    }

    /// <summary>Creates and runs console applications.</summary>
    public static class ConsoleApplicationManager
    {
        public static ConsoleApplicationManager<T> For<T>() where T : class, IApplication
        {
            return new ConsoleApplicationManager<T>();
        }
    }

    /// <summary>Creates the application (handing a command line engine to a constructor that takes one) and runs it.</summary>
    public class ConsoleApplicationManager<T> where T : class, IApplication
    {
        public T Run(string[] args)
        {
            var constructor = typeof(T).GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .OrderByDescending(c => c.GetParameters().Length)
                .First();
            var application = (T)constructor.Invoke(constructor.GetParameters().Select(p => typeof(ICommandLineEngine).IsAssignableFrom(p.ParameterType) ? new CommandLineEngine() : null).ToArray());
            application.Run(args);
            return application;
        }

        /// <summary>
        /// Runs with a whole command line (e.g. <see cref="Environment.CommandLine"/>): split at white space outside
        /// double quotes (the quotes are removed, <c>\"</c> is a quote); a first part naming the program itself is
        /// dropped.
        /// </summary>
        public T Run(string commandLine)
        {
            var args = Split(commandLine ?? string.Empty);
            var entry = Assembly.GetEntryAssembly()?.Location;
            if (args.Count > 0 && entry != null && string.Equals(System.IO.Path.GetFileName(args[0]), System.IO.Path.GetFileName(entry), StringComparison.OrdinalIgnoreCase))
            {
                args.RemoveAt(0);
            }

            return this.Run(args.ToArray());
        }

        private static System.Collections.Generic.List<string> Split(string commandLine)
        {
            var args = new System.Collections.Generic.List<string>();
            var current = new System.Text.StringBuilder();
            bool quoted = false, any = false;
            for (int i = 0; i < commandLine.Length; i++)
            {
                char c = commandLine[i];
                if (c == '\\' && i + 1 < commandLine.Length && commandLine[i + 1] == '"')
                {
                    current.Append('"');
                    i++;
                    any = true;
                }
                else if (c == '"')
                {
                    quoted = !quoted;
                    any = true;
                }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (any)
                    {
                        args.Add(current.ToString());
                        current.Clear();
                        any = false;
                    }
                }
                else
                {
                    current.Append(c);
                    any = true;
                }
            }

            if (any)
            {
                args.Add(current.ToString());
            }

            return args;
        }
    }
}
