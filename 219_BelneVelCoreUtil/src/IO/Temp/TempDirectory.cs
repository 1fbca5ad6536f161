namespace BelneVel.CoreUtil.IO.Temp
{
    using System;
    using System.IO;

    /// <summary>
    /// A new empty directory under the user's temp folder, deleted with its content on dispose.
    /// </summary>
    public sealed class TempDirectory : IDisposable
    {
        public TempDirectory()
        {
            this.Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
            Directory.CreateDirectory(this.Path);
        }

        public string Path { get; }

        public void Dispose()
        {
            DirectoryExtended.DeleteFailSafe(this.Path, true);
        }
    }
}
