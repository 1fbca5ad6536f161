/*
 * Exposes the archive paths, each holding candidate files, for selection.
 */
using System.Collections.Generic;

namespace BelneVel.SymbolTable.ImportExport.ArchivePath
{
  public interface IArchivePath
  {
    IList<Path> Paths { get; }
  }
}
