/*
 * Copies each configured file into the report directory under its own file name. For every file it
 * skips or cannot copy, it writes a log line instead of throwing.
 */
using System.Collections.Generic;
using IO = System.IO;


namespace BelneVel.AFApplicationCore.Reporting
{
    /// <summary>
    /// Speichert einzelne Dateien ins Reporting-Verzeichnis.
    /// </summary>
    public class SaveFileAction : IReportAction
    {
        public SaveFileAction(IEnumerable<string> files)
        {
            // The sequence is kept as given and enumerated again on every CreateItem call.
            this.files = files;
        }

        public void CreateItem(string directory, IReportLog log)
        {
            foreach (string file in this.files)
            {
                if (string.IsNullOrEmpty(file))
                {
                    log.Write(string.Format("SaveFileAction: File is null or empty{0}", System.Environment.NewLine));
                    continue;
                }

                if (!IO.File.Exists(file))
                {
                    log.Write(string.Format("SaveFileAction: File does not exist: \"{0}\"{1}", file, System.Environment.NewLine));
                    continue;
                }
                
                try
                {
                    // Copy does not overwrite, so two sources with the same file name from
                    // different folders collide: the second raises IOException and is only logged.
                    // Exceptions other than the two caught types propagate to the caller.
                    IO.File.Copy(file, IO.Path.Combine(directory, IO.Path.GetFileName(file)));
                }
                catch (IO.IOException ex)
                {
                    log.Write(string.Format("SaveFileAction: Error copying File : \"{0}\", Exception: {1}{2}", file, ex, System.Environment.NewLine));
                }
                catch (System.UnauthorizedAccessException ex)
                {
                    log.Write(string.Format("SaveFileAction: Error copying File : \"{0}\", Exception: {1}{2}", file, ex, System.Environment.NewLine));
                }
            }
        }

        private readonly IEnumerable<string> files;
    }
}
