/*
 * Writes a MemoryStream under a file name, returns a string, and has a replaceable
 * IResultWriterStrategy.
 */
using System.IO;

namespace BelneVel.UpdateManager.MainWindow.ViewModel.ResultFileWriter
{
    public interface IResultFileWriter
    {
        string WriteToFile(MemoryStream stream, string fileName);

        IResultWriterStrategy ResultWriterStrategy { get; set; }
    }
}
