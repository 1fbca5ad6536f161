/*
 * Pairs a registered non-default KRL source with the managed program it belongs to.
 */
using BelneVel.Krl2.Contracts;

namespace LanviTix.ProgrammingCore.Programs.Synchronization
{
    internal class KrlModelSourceData
    {
        public KrlModelSourceData(IKrlSource source, IManagedProgram program)
        {
            Source = source;
            Program = program;
        }

        public IKrlSource Source { get; }
        public IManagedProgram Program { get; }
    }
}
