using System.IO;
using System.Text;

namespace BelneVel.AtomsServices.DocumentProviders
{
    /// <summary>
    /// Opens text files for reading while other programs may still write them.
    /// </summary>
    public static class FileReader
    {
        /// <summary>
        /// A reader of the file; a byte order mark decides the encoding, otherwise <paramref name="encoding"/> is used.
        /// </summary>
        public static StreamReader OpenFile(string fileName, Encoding encoding)
        {
            var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
            return new StreamReader(stream, encoding, true);
        }
    }
}
