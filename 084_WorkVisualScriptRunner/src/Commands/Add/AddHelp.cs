/*
 * Supplies the add command's help header and footer. The header states what the command is for,
 * and the footer prints sample command lines, each followed on the same line by a tab-separated
 * description.
 */
using System;
using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;

namespace WorkVisual.ScriptRunner.Commands.Add
{
    public class AddHelp : TypeHelpProvider
    {
        #region Public Methods and Operators

        /// <summary>
        /// Each sample is written with Write, so its description, after one or two tabs, lands on
        /// the same line. In the short form "add online myScript", the values map to ExtensionName
        /// and FileName by index.
        /// </summary>
        public override void WriteTypeFooter(TypeHelpRequest helpRequest)
        {
            Console.WriteLine();
            Console.WriteLine("--- some sample usages ---", ConsoleColor.Cyan);
            Console.WriteLine();

            Console.Write("wvsr.exe -add -show", ConsoleColor.Cyan);
            Console.WriteLine("\t\t shows the available extension names.", ConsoleColor.Gray);

            Console.Write("wvsr.exe -add -name=online", ConsoleColor.Cyan);
            Console.WriteLine("\t or shorter", ConsoleColor.DarkGray);
            Console.Write("wvsr.exe add online", ConsoleColor.Cyan);
            Console.WriteLine("\t\t adds the extension with the name online to the current directory.", ConsoleColor.Gray);

            Console.Write("wvsr.exe add online myScript", ConsoleColor.Cyan);
            Console.WriteLine("\t adds the online extension to the file myScript.csx in the current directory.", ConsoleColor.Gray);

            Console.WriteLine();
        }

        /// <summary>
        /// Printed before the argument list and followed by a blank line.
        /// </summary>
        public override void WriteTypeHeader(TypeHelpRequest helpRequest)
        {
            Console.WriteLine("The add command can be used to add references and namespaces to your existing script.");
            Console.WriteLine();
        }

        #endregion
    }
}
