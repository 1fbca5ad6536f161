/*
 * Read-only description of an extension: its name plus its assemblies, assembly names and
 * namespaces.
 */
using System.Collections.Generic;

namespace Landalia.WorkVisual.Scripting
{
  public interface IImportDescription
  {
    IReadOnlyCollection<string> Assemblies { get; }

    IReadOnlyCollection<string> AssemblyNames { get; }

    string ExtensionName { get; }

    IReadOnlyCollection<string> Namespaces { get; }
  }
}
