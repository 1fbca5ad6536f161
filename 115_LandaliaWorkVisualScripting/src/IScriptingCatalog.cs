/*
 * Catalog descriptor with a short name, a full name and a Version.
 */
using System;

namespace Landalia.WorkVisual.Scripting
{
  public interface IScriptingCatalog
  {
    string Name { get; }

    string FullName { get; }

    Version Version { get; }
  }
}
