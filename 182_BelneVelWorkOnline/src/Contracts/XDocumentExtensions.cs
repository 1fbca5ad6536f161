using System.IO;
using System.Xml.Linq;

namespace BelneVel.WorkOnline.Contracts
{
    /// <summary>
    /// The xd document extensions.
    /// </summary>
    public static class XDocumentExtensions
    {
        /// <summary>
        /// Saves the document as a hidden file.
        /// </summary>
        /// <param name="document">
        /// The x document.
        /// </param>
        /// <param name="filePath">
        /// The file path.
        /// </param>
        public static void SaveAsHiddenFile(this XDocument document, string filePath)
        {
            if (File.Exists(filePath))
            {
                // Windows refuses to overwrite a hidden file by create-and-truncate and reports
                // access denied, so Hidden is cleared before saving.
                File.SetAttributes(filePath, File.GetAttributes(filePath) & ~FileAttributes.Hidden);
            }

            document.Save(filePath);
            // Hidden is set after every save, including on a newly created file.
            File.SetAttributes(filePath, File.GetAttributes(filePath) | FileAttributes.Hidden);
        }
    }
}
