/*
 * Abstracts an open file dialog. ShowDialog returns a nullable bool, and FileNames is read-only
 * while Filename can be set.
 */
namespace BelneVel.Inspection.VersionIndependent.Contracts.Views
{
    public interface IOpenFileDialog
    {
        string Filename { get; set; }

        string[] FileNames { get; }

        string InitialDirectory { get; set; }

        bool MultiSelect { get; set; }

        string Filter { get; set; }

        bool? ShowDialog();

        void Reset();
    }
}
