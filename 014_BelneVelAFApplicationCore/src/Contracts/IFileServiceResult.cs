/*
 * Exposes file names and ProcessFiles, whose action is marked InstantHandle, so it is not kept
 * after the call.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;

namespace BelneVel.AFApplicationCore.Contracts
{
  public interface IFileServiceResult
  {
    [NotNull]
    IEnumerable<string> FileNames { get; }

    void ProcessFiles([NotNull, InstantHandle] Action<string> action);
  }
}
