/*
 * Resolves a file path in several forms: a document through a given provider, an external file,
 * file-system info, or a system module stream.
 */
using System.IO;

using Syritia.Documents;

using BelneVel.AtomsServices.DocumentProviders;
using BelneVel.Atoms.Device;

namespace BelneVel.EditorsAdapter.Common.Documents
{
  public interface IFileProvider
  {
    IDocument2 GetDocumentFile(IDocumentFileProvider documentFileProvider, string filePath);

    IExternalFile GetExternalFile(string filePath);

    FileInfo GetFileSystem(string filePath);

    Stream GetSystemModule(string filePath);
  }
}
