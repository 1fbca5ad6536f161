/*
 * Adapts an IFileRepository to the debugger's IFileStore. Names, local paths and
 * repository-relative file lists come straight from the repository. ComputeLineOffset scans the
 * start of a file for its DEF line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.Debugging;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnlineWorkVisual.Debugging
{
  public class RepositoryFileStore : IFileStore
  {
    private readonly IFileRepository repository;

    public RepositoryFileStore(IFileRepository repository)
    {
      this.repository = repository;
    }

    public string Name => Repository.Name;

    public IFileRepository Repository => repository;

    public string GetLocalPath(string relativePath)
    {
      var relativeFile = Repository.GetFile(relativePath);
      return relativeFile.FullPath;
    }

    public IEnumerable<string> GetFiles()
    {
      // Returns an array, so callers get a snapshot of the repository's files.
      return Repository.GetFiles().Select(f => f.RepositoryPath).ToArray();
    }

    /// <summary>
    /// Reads at most 20 lines and returns the zero-based index of the first one that starts with
    /// DEF, case-insensitively, after trimming spaces and tabs. For example, two comment lines
    /// followed by "  def Main()" give 2. End of file or no DEF within 20 lines returns 0, the same
    /// as DEF on the first line.
    /// </summary>
    public int ComputeLineOffset(string relativePath)
    {
      const int DEF_LINE_MAX_OFFSET = 20;
      using (Stream stream = Repository.OpenRead(relativePath))
      using (var reader = new StreamReader(stream))
        for (int i = 0; i < DEF_LINE_MAX_OFFSET; i++)
        {
          string s = reader.ReadLine();
          if (s == null)
            break; // found only end of file

          if (s.Trim(' ', '\t').StartsWith("DEF", StringComparison.InvariantCultureIgnoreCase))
            return i;
        }

      return 0;
    }
  }
}
