/*
 * Provides extension assemblies, script import namespaces, export descriptions and import
 * descriptions.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Landalia.WorkVisual.Scripting
{
  public interface IScriptingExtensionManager
  {
    IEnumerable<Assembly> GetExtensionAssemblies();

    IEnumerable<string> GetScriptImports();

    IEnumerable<IExportDescription> GetExports();

    IEnumerable<IImportDescription> GetImports();
  }
}
