/*
 * Event data naming the affected managed program. ToString embeds the program's own string form.
 */
using System;

namespace LanviTix.ProgrammingCore.Programs
{
    public class ManagedProgramEventArgs : EventArgs
    {
        public ManagedProgramEventArgs(IManagedProgram program)
        {
            Program = program;
        }

        public IManagedProgram Program { get; }

        public override string ToString()
        {
            return $"Program: {Program}";
        }
    }
}
