/*
 * File source whose stream is a manifest resource of an assembly, fetched through the base
 * delegate only when OpenRead is called. The resource name is also kept for the debugger display
 * and for subclasses.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

using JetBrains.Annotations;

using BelneVel.CoreUtil.Reflection;

namespace Landalia.WorkVisual.Scripting.Common
{
  [DebuggerDisplay("{FileName}: {EmbeddedResourceName}")]
  public class EmbeddedFileSource : DelegateFileSource
  {
    /// <summary>
    /// A null assembly falls back to the assembly holding this class. The base constructor runs
    /// first, so a null resource name is rejected only after that, though still before any read.
    /// </summary>
    public EmbeddedFileSource([NotNull] string fileName, [NotNull] string embeddedResourceName, Assembly assembly)
      : base(fileName, new Func<Stream>(() => FromEmbeddedResource(assembly ?? typeof(EmbeddedFileSource).Assembly, embeddedResourceName)))
    {
      if (embeddedResourceName == null)
        throw new ArgumentNullException(nameof(embeddedResourceName));

      this.EmbeddedResourceName = embeddedResourceName;
    }

    [NotNull]
    protected string EmbeddedResourceName { get; }

    public static Stream FromEmbeddedResource(Assembly assembly, string embeddedResourceName)
    {
      return ManifestResources.GetEmbeddedResource(assembly, embeddedResourceName);
    }
  }
}
