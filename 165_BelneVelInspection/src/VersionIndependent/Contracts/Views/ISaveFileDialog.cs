/*
 * Abstracts a save file dialog with a title, a filter, a file name and an overwrite prompt flag;
 * ShowDialog returns a nullable bool.
 */
namespace BelneVel.Inspection.VersionIndependent.Contracts.Views
{
    public interface ISaveFileDialog
    {
        string FileName { get; set; }

        string Filter { get; set; }

        bool OverwritePrompt { get; set; }

        string Title { get; set; }

        bool? ShowDialog();

        void Reset();
    }
}
