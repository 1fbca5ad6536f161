/*
 * Exposes the per-resource comparison rows that a merge builds and its view reads.
 */
using BelneVel.SymbolTable.Merge;
using System.Collections.Generic;

namespace BelneVel.SymbolTable.Interfaces
{
  public interface ISymbolTableMergeContext
  {
    IList<ResourcesViewModel> ResourceDifferenceInfos { get; }
  }
}
