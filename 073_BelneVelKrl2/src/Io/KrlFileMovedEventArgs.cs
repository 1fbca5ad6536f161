/*
 * Adds the path a file had before a move to the file event data; only the file is null-checked,
 * not OldPath.
 */
namespace BelneVel.Krl2.Io
{
    public class KrlFileMovedEventArgs : KrlFileEventArgs
    {
        public KrlFileMovedEventArgs( IKrlFile file, string oldPath )
            : base( file )
        {
            OldPath = oldPath;
        }

        public string OldPath { get; }

        public override string ToString()
        {
            return base.ToString() + ", OldPath: " + OldPath;
        }
    }
}
