/*
 * Event data for a moved program. Beside the program it keeps the previous program path and the
 * previous src and dat locations, each both as a file path and as a model-manager path. The values
 * are stored exactly as given.
 */
namespace LanviTix.ProgrammingCore.Programs
{
    public class ManagedProgramMovedEventArgs : ManagedProgramEventArgs
    {
        public ManagedProgramMovedEventArgs(IManagedProgram program, string oldPath, string oldSrcPath, string oldSrcModelManagerPath, string oldDatPath, string oldDatModelManagerPath)
            : base(program)
        {
            OldPath = oldPath;
            OldSrcPath = oldSrcPath;
            OldSrcModelManagerPath = oldSrcModelManagerPath;
            OldDatPath = oldDatPath;
            OldDatModelManagerPath = oldDatModelManagerPath;
        }

        public string OldPath { get; }

        public string OldSrcPath { get; }

        public string OldSrcModelManagerPath { get; }

        public string OldDatPath { get; }

        public string OldDatModelManagerPath { get; }

        public override string ToString()
        {
            // Only the old program path is appended; the src and dat paths are left out.
            return base.ToString() + ", OldPath: " + OldPath;
        }
    }
}
