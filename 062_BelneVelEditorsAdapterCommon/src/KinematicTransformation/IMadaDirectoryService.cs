/*
 * Opens disposable sessions for a file path that expose a Mada directory, and reports the current
 * session.
 */
using System;

namespace BelneVel.EditorsAdapter.Common.KinematicTransformation
{
  public interface IMadaDirectoryProvider
  {
    IMadaDirectorySession CurrentSession { get; }

    IMadaDirectorySession CreateSession(string filePath);
  }

  public interface IMadaDirectorySession : IDisposable
  {
    string MadaDirectory { get; }
  }
}
