/*
 * Carries the current and new path of a file rename to handlers, which can veto it through the
 * inherited Cancel flag; Silent is an extra flag that handlers may also change.
 */
namespace BelneVel.WorkOnline.View
{
    using System.ComponentModel;

    public class FileRenamingEventArgs : CancelEventArgs
    {
        public FileRenamingEventArgs(string path, string newPath)
        {
            this.Path = path;
            this.NewPath = newPath;
        }

        public FileRenamingEventArgs(string path, string newPath, bool silent)
            : this(path, newPath)
        {
            this.Silent = silent;
        }

        public bool Silent { get; set; }

        public string NewPath { get; private set; }

        public string Path { get; private set; }
    }
}
