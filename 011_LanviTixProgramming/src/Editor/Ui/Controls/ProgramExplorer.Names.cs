using System.IO;
using System.Linq;

namespace LanviTix.Programming.Editor.Ui.Controls {
    public partial class ProgramExplorer {
        /// <summary>
        /// KRL file names and directory names may hold neither the characters the file system
        /// refuses in a name nor spaces.
        /// </summary>
        private static bool ContainsInvalidChars(string name) {
            return string.IsNullOrEmpty(name) || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || name.Any(char.IsWhiteSpace);
        }
    }
}
