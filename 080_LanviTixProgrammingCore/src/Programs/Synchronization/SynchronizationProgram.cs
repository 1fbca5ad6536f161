/*
 * Pairs a program with whether it came from the initial plan or was pushed later as a dependent
 * change.
 */
namespace LanviTix.ProgrammingCore.Programs.Synchronization
{
    internal class SynchronizationProgram<T> 
        where T : IManagedProgram
    {
        public SynchronizationProgram(T program, bool planned)
        {
            Program = program;
            Planned = planned;
        }

        public T Program { get;  }
        public bool Planned { get; }
    }
}
