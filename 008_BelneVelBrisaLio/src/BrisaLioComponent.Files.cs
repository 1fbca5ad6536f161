using System;
using System.IO;
using System.Windows.Forms;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.BrisaLio
{
    public partial class BrisaLioComponent
    {
        /// <summary>
        /// Makes sure no file stands at the target path: an existing file is deleted after the user
        /// agreed. Returns false when the user refuses or the file cannot be deleted (e.g. another
        /// program, such as the explorer showing a preview, holds it).
        /// </summary>
        internal static bool EnsureFileIsFree(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return true;
            }

            string question = string.Format(Properties.Resources.FormatStringFileAlreadyExists, fileName);
            if (MessageBox.Show(question, Properties.Resources.Title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return false;
            }

            try
            {
                File.Delete(fileName);
                return true;
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                LogError("ErrorFileCannotBeDeleted", fileName);
                return false;
            }
        }

        /// <summary>
        /// Creates the directory of the given file when it is missing; logs and returns false when
        /// it cannot be created.
        /// </summary>
        private static bool EnsureDirExists(string fileName)
        {
            try
            {
                CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
                return true;
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                LogError("DirectoryDoesNotExistAndCannotBeCreated", fileName);
                return false;
            }
        }

        /// <summary>
        /// Creates the directory and its parents when missing.
        /// </summary>
        private static void CreateDirectory(string directory)
        {
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }

        /// <summary>
        /// The full path of a project file with its extension forced to the given one, so that "a"
        /// and "a.ext" name the same project.
        /// </summary>
        private static string GetConnectionString(string fileName, string extension)
        {
            return Path.ChangeExtension(Path.GetFullPath(fileName), extension);
        }
    }
}
