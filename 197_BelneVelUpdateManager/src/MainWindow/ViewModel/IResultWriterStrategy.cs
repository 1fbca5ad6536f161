/*
 * Supplies a path through GetPath and a settable subfolder name.
 */
namespace BelneVel.UpdateManager.MainWindow.ViewModel
{
    public interface IResultWriterStrategy
    {
        string GetPath();

        string SubFolderName { get; set; }
    }
}
