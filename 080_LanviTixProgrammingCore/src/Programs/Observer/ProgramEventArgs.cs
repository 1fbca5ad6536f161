/*
 * Event arguments naming the program an event concerns; also the base of
 * ProgramPropertyChangedEventArgs.
 */
using System;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Programs.Observer
{
    public class ProgramEventArgs : EventArgs
    {
        public ProgramEventArgs(IProgram program)
        {
            Program = program;
        }

        public IProgram Program { get; }
        
        public override string ToString()
        {
            return $"Program: {Program}";
        }
    }
}
