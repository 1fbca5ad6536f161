/*
 * A file store that maps nothing: every relative path is its own local path, it lists no files and
 * reports no line offset. Only its name is configurable.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BelneVel.Debugging
{
    public class DefaultFileStore : IFileStore
    {
        public DefaultFileStore([NotNull] string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public string GetLocalPath(string relativePath)
        {
            return relativePath;
        }

        public IEnumerable<string> GetFiles()
        {
            yield break;
        }

        public int ComputeLineOffset(string relativePath)
        {
            return 0;
        }
    }
}
