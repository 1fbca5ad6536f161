/*
 * Builds an in-memory lookup from lower-cased file name to DebuggerInfo by scanning the file store
 * for .src and .sub files. Each entry records the local path, the repository path and a line
 * offset. Initialize must run before TryGet or the indexer, which otherwise throw
 * InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.Debugging
{
  internal class DebuggerCache : IDebuggerCache
  {
    private static IOutputWindow logger;
    private readonly Dictionary<string, DebuggerInfo> cache = new Dictionary<string, DebuggerInfo>();
    private readonly IFileStore store;
    private bool initialized;

    public DebuggerCache([NotNull] IFileStore store)
    {
      if (store == null) throw new ArgumentNullException("store");
      this.store = store;
    }

    /// <summary>
    /// Tries to get path of interpreter.
    /// </summary>
    /// <param name="interpreterPath">Specifies the interpreter path to check.</param>
    /// <param name="debuggerInfo">Value of the corresponding element. Default is null because of an error.</param>
    /// <returns><see langword="true" /> if the cache contains an element with the specified key, <see langword="false" /> otherwise.</returns>
    public bool TryGet(string interpreterPath, out DebuggerInfo debuggerInfo)
    {
      EnsureInitialized();
      var fileName = Path.GetFileName(interpreterPath);
      // The directory is stripped before lower-casing, so "C:\R1\Main.SRC" looks up "main.src".
      return cache.TryGetValue(fileName.ToLowerInvariant(), out debuggerInfo);
    }

    private static IOutputWindow TraceLogger
    {
      // Created lazily on the first logged warning and shared by all instances, since the field is
      // static.
      get { return logger ?? (logger = OutputWindow.GetInstance("BelneVel.WorkOnline")); }
    }

    public DebuggerInfo this[string fileName]
    {
      get
      {
        EnsureInitialized();
        // Unlike TryGet, this only lower-cases the key and does not strip a directory; a missing
        // key throws KeyNotFoundException.
        return cache[fileName.ToLowerInvariant()];
      }
    }

    public DebuggerCache Initialize()
    {
      // Clearing first lets a repeated call rebuild the cache from the store's current files.
      cache.Clear();
      foreach (var file in store.GetFiles())
      {
        // The whole path is lower-cased first, so the extension test below also matches ".SRC" or
        // ".Sub".
        var fileName = Path.GetFileName(file.ToLowerInvariant());
        var extension = Path.GetExtension(fileName);
        if (extension.Equals(".src") || extension.Equals(".sub"))
        {
          var lineOffset = 0;
          try
          {
            lineOffset = store.ComputeLineOffset(file);
          }
          catch (IOException exception)
          {
            TraceLogger.Warning("Could not compute line offset of krl file {0} because of exception. Using offset of 0.", file);
            TraceLogger.Error(exception.ToString());
          }

          // Files with the same name in different folders share a key, so the later one overwrites
          // the earlier.
          cache[fileName] = new DebuggerInfo
          {
            Path = store.GetLocalPath(file),
            RepositoryPath = file,
            LineOffset = lineOffset
          };
        }
      }

      initialized = true;

      return this;
    }

    private void EnsureInitialized()
    {
      if (!initialized)
        throw new InvalidOperationException("Cache is not initialized");
    }
  }

  public class DebuggerInfo
  {
    public int LineOffset { get; set; }

    public string RepositoryPath { get; set; }

    public string Path { get; set; }
  }
}
