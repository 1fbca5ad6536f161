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
    }
}
