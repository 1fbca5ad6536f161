/*
 * Adapts a file name, a TemplateFileType and a stream-producing delegate into an IFileSource, and
 * opens nothing until OpenRead runs the delegate. All three constructors funnel into the first,
 * which rejects a null name or delegate. They differ only in where the type comes from: passed in,
 * guessed from the file extension, or copied from another source.
 */
using System;
using System.IO;

using JetBrains.Annotations;

using Landalia.WorkVisual.Scripting.Templates;

namespace Landalia.WorkVisual.Scripting.Common
{
  public class DelegateFileSource : IFileSource
  {
    /// <summary>
    /// Invoked again on each OpenRead call. It is non-null once construction succeeds.
    /// </summary>
    private readonly Func<Stream> openRead;

    public DelegateFileSource(
      [NotNull] string fileName,
      TemplateFileType type,
      [NotNull] Func<Stream> openRead)
    {
      if (fileName == null)
        throw new ArgumentNullException(nameof(fileName));

      if (openRead == null)
        throw new ArgumentNullException(nameof(openRead));

      this.FileName = fileName;
      this.Type = type;
      this.openRead = openRead;
    }

    /// <summary>
    /// The type comes from GetTypeFromExtension, e.g. "Guide.MD" gives ".md" and so Documentation.
    /// </summary>
    public DelegateFileSource(
      [NotNull] string fileName,
      [NotNull] Func<Stream> openRead)
      : this(fileName, GetTypeFromExtension(fileName), openRead)
    {
    }

    /// <summary>
    /// The other source's Type is read once here, but each later read is forwarded to that source's
    /// OpenRead.
    /// </summary>
    public DelegateFileSource([NotNull] string fileName, IFileSource otherFileSource)
      : this(fileName, otherFileSource.Type, new Func<Stream>(otherFileSource.OpenRead))
    {
    }

    public string FileName { get; }

    public TemplateFileType Type { get; protected set; }

    /// <summary>
    /// Gets or sets the attributes.
    /// </summary>
    /// <value>The attributes.</value>
    public FileAttributes? Attributes { get; set; }

    public virtual Stream OpenRead()
    {
      return this.openRead();
    }

    public static TemplateFileType GetTypeFromExtension(string fileName)
    {
      // Lowercasing lets ".PNG" match ".png". A name without an extension, or a null name, ends as
      // an empty string and falls through to Content.
      string extension = Path.GetExtension(fileName)?.ToLowerInvariant() ?? string.Empty;
      switch (extension)
      {
        case ".csx":
          return TemplateFileType.Script;
        case ".md":
        case ".html":
          return TemplateFileType.Documentation;
        case ".ico":
        case ".jpg":
        case ".png":
          return TemplateFileType.Image;
        case ".ini":
        case ".txt":
        case ".rtf":
        case ".xml":
        case ".sln":
        case ".json":
          return TemplateFileType.Text;

        default:
          return TemplateFileType.Content;
      }
    }
  }
}
