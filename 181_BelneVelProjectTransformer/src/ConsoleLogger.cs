/*
 * Implements ILogger by writing each message as one console line: red for errors, white for info
 * and yellow for warnings.
 */
using System;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.ProjectTransformer
{
    internal class ConsoleLogger: ILogger
    {
        public void WriteError(string message)
        {
            WriteMessage(message, ConsoleColor.Red);
        }

        public void WriteInfo(string message)
        {
            WriteMessage(message, ConsoleColor.White);
        }

        public void WriteWarning(string message)
        {
            WriteMessage(message, ConsoleColor.Yellow);
        }

        /// <summary>
        /// The current foreground color is saved first and restored after the line is written, so
        /// later output keeps the console's own color.
        /// </summary>
        private static void WriteMessage(string message, ConsoleColor color)
        {
            var originalConsoleColor = Console.ForegroundColor;
            
            Console.ForegroundColor = color;
            Console.WriteLine(message);
            
            Console.ForegroundColor = originalConsoleColor;
        }
    }
}
