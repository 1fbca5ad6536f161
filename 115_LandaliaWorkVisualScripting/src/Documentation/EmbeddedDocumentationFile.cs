/*
 * Documentation entry read from an embedded resource that adds a settable Priority to
 * EmbeddedFileSource. Construction and lazy reading are left entirely to the base class.
 */
using System.Reflection;

using JetBrains.Annotations;

using Landalia.WorkVisual.Scripting.Common;

namespace Landalia.WorkVisual.Scripting.Documentation
{
  [GenerateApiDocumentation(false)]
  public class EmbeddedDocumentationFile : EmbeddedFileSource, IDocumentationFile
  {
    public EmbeddedDocumentationFile([NotNull] string fileName, [NotNull] string embeddedResourceName, Assembly assembly)
      : base(fileName, embeddedResourceName, assembly)
    {
    }

    /// <inheritdoc />
    public int Priority { get; set; }
  }
}
