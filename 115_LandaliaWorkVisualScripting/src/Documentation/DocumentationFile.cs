/*
 * Documentation entry built on DelegateFileSource that adds a settable Priority for
 * IDocumentationFile. Each constructor passes straight to the matching base one, so the type is
 * passed in, taken from the extension, or copied from another source.
 */
using System.IO;

using JetBrains.Annotations;

using Landalia.WorkVisual.Scripting.Common;
using Landalia.WorkVisual.Scripting.Templates;

namespace Landalia.WorkVisual.Scripting.Documentation
{
  [GenerateApiDocumentation(false)]
  public class DocumentationFile : DelegateFileSource, IDocumentationFile
  {
    public DocumentationFile([NotNull] string fileName, TemplateFileType type, [NotNull] System.Func<Stream> openRead) : base(fileName, type, openRead)
    {
    }

    public DocumentationFile([NotNull] string fileName, [NotNull] System.Func<Stream> openRead)
      : base(fileName, openRead)
    {
    }

    public DocumentationFile([NotNull] string fileName, IFileSource otherFileSource)
      : base(fileName, otherFileSource)
    {
    }

    /// <inheritdoc />
    public int Priority { get; set; }
  }
}
