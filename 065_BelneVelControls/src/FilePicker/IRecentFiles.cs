/*
 * Recent file paths kept as a settable list of strings, with load and save operations.
 */
using System.Collections.Generic;

namespace BelneVel.Controls.FilePicker
{
    public interface IRecentFiles
    {
        IList<string> Files { get; set; }

        IList<string> LoadFiles();

        void SaveFiles();
    }
}
