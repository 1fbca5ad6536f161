/*
 * Gives each user its own folder under the system temp path, named with a hyphen-free GUID so
 * separate runs do not share a folder. Sub creates a child folder, or reuses an existing one, and
 * returns its full path. Dispose deletes the whole tree.
 */
using System;
using System.IO;

namespace AppCore.Tests
{
    internal sealed class TempFolder : IDisposable
    {
        public TempFolder()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "AppCoreTests" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
        }

        public string Path { get; }

        public string Sub(string name)
        {
            return Directory.CreateDirectory(System.IO.Path.Combine(Path, name)).FullName;
        }

        public void Dispose()
        {
            Directory.Delete(Path, true);
        }
    }
}
