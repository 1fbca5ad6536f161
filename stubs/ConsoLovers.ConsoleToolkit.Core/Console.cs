// Stand-in for the ConsoLovers console toolkit (not served as a package): only the members this code calls.
namespace ConsoLovers.ConsoleToolkit.Core
{
    using System;

    /// <summary>The console the applications and help providers write to.</summary>
    public interface IConsole
    {
        int WindowWidth { get; }

        void Write(string value);

        void Write(string value, ConsoleColor foreground);

        void WriteLine();

        void WriteLine(string value);

        void WriteLine(string value, ConsoleColor foreground);

        string ReadLine();

        ConsoleKeyInfo ReadKey();
    }

    /// <summary>The system console; colored text is written in that color and the color is reset afterwards.</summary>
    public class ConsoleProxy : IConsole
    {
        public int WindowWidth => Console.IsOutputRedirected ? 80 : Console.WindowWidth;

        public void Write(string value) => Console.Write(value);

        public void Write(string value, ConsoleColor foreground) => this.Colored(foreground, () => Console.Write(value));

        public void WriteLine() => Console.WriteLine();

        public void WriteLine(string value) => Console.WriteLine(value);

        public void WriteLine(string value, ConsoleColor foreground) => this.Colored(foreground, () => Console.WriteLine(value));

        public string ReadLine() => Console.ReadLine();

        public ConsoleKeyInfo ReadKey() => Console.ReadKey();

        private void Colored(ConsoleColor foreground, Action write)
        {
            var old = Console.ForegroundColor;
            Console.ForegroundColor = foreground;
            try
            {
                write();
            }
            finally
            {
                Console.ForegroundColor = old;
            }
        }
    }

    /// <summary>The console window title of an application.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ConsoleWindowTitleAttribute : Attribute
    {
        public ConsoleWindowTitleAttribute(string title)
        {
            this.Title = title;
        }

        public string Title { get; }
    }
}
