/*
 * Holds one parsed command-line argument: its original string, position, name and value, shown in
 * the debugger as "[Index] Name=Value".
 */
using System.Diagnostics;

namespace LanviTix.ApplicationCore.CommandLine
{
    [DebuggerDisplay("{DebuggerString}")]
    public class CommandLineArgument
    {
        public string OriginalString { get; set; }

        public int Index { get; set; }

        public string Value { get; set; }

        public string Name { get; set; }

        internal string DebuggerString => $"[{Index}] {Name}={Value}";
    }
}
