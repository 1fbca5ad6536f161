/*
 * Read-only pairing of an exported type with its implementation type and a singleton flag.
 */
using System;

namespace Landalia.WorkVisual.Scripting
{
  public interface IExportDescription
  {
    Type Implementation { get; }

    Type ExportType { get; }

    bool Singleton { get; }
  }
}
