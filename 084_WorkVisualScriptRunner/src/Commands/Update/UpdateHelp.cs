/*
 * Supplies the update command's help text. The header explains that scripts are adjusted to the
 * local scripting environment, and the footer shows the plain wvsr.exe -update call as a sample.
 */
using System;
using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;

namespace WorkVisual.ScriptRunner.Commands.Update
{
    public class UpdateHelp : TypeHelpProvider
    {
        #region Public Methods and Operators

        public override void WriteTypeFooter(TypeHelpRequest helpRequest)
        {
            Console.WriteLine();
            Console.WriteLine("--- some sample usages ---", ConsoleColor.Cyan);
            Console.WriteLine();

            Console.Write("wvsr.exe -update", ConsoleColor.Cyan);
            Console.WriteLine("\t\t updates all referenced assemblies for all available extensions..", ConsoleColor.Gray);

            Console.WriteLine();
        }

        /// <summary>
        /// Printed ahead of the argument list, ending with a blank line.
        /// </summary>
        public override void WriteTypeHeader(TypeHelpRequest helpRequest)
        {
            Console.WriteLine("The update command can be used to adjust one or more scripts to your current scripting environment.");
            Console.WriteLine("This is especially useful when the scripts were created by somebody else who had e.g. the script runner in an other directory structure.");
            Console.WriteLine();
        }

        #endregion
    }
}
