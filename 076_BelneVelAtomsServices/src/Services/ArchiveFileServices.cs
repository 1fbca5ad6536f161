/*
 * Reads and writes the text content of archive files. Reading goes to an object-store document
 * provider that each instance creates once, and writing opens the file's write stream and writes
 * the string through a StreamWriter.
 */
using System.IO;
using Syritia.Archive;
using BelneVel.AtomsServices.DocumentProviders;
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.AtomsServices.Services
{
    public class ArchiveFileServices : IArchiveFileServices
    {
        private readonly ObjectStoreDocumentProvider objectStoreDocumentProvider;

        public ArchiveFileServices()
        {
            this.objectStoreDocumentProvider = new ObjectStoreDocumentProvider();
        }

        public string Read(IArchiveFile archiveFile)
        {
            return this.objectStoreDocumentProvider.Read(archiveFile);
        }

        public void Write(IArchiveFile archiveFile, string content)
        {
            // Both usings close the stream even if Write throws, and disposing the writer flushes
            // its buffered text into the stream first.
            using (Stream stream = archiveFile.OpenWrite())
            {
                using (var writer = new StreamWriter(stream))
                {
                    writer.Write(content);
                }
            }
        }
    }
}
