/*
 * Exposes a collection of file paths, its count and a single Path.
 */
using System.Collections.Generic;
using System.IO;

namespace BelneVel.WorkOnline.Contracts
{
    public interface IFilePathProvider
    {
        int Count { get; }
        string Path { get; }
        IList<string> Paths { get; }
    }
}
