/*
 * Carries a module rename request as the old and new file paths, plus both paths with the
 * extension removed. A handler reports the outcome through RenameSuccessfull.
 */
using System.IO;

namespace BelneVel.Editors.Krl.Events
{
    public class RenameModuleEventArgs
    {
        public RenameModuleEventArgs(string path, string newPath)
        {
            this.Path = path;
            this.NewPath = newPath;
            // Path.ChangeExtension with an empty extension leaves a trailing period, which TrimEnd
            // then strips. For example, "C:\p\Mod.src" becomes "C:\p\Mod." and then "C:\p\Mod".
            this.OldModulePath = System.IO.Path.ChangeExtension(path, string.Empty).TrimEnd(new[] { '.' });
            this.NewModulePath = System.IO.Path.ChangeExtension(newPath, string.Empty).TrimEnd(new[] { '.' });
        }

        public string Path { get; set; }

        public string NewPath { get; private set; }
        public string OldModulePath { get; private set; }
        public string NewModulePath { get; private set; }

        public bool RenameSuccessfull { get; set; }
    }
}
