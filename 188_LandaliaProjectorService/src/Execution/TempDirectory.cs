/*
 * Creates a fresh directory under the system temp path on construction and deletes it with all its
 * contents on Dispose or, if never disposed, from the finalizer. Deletion errors are swallowed.
 */
namespace Landalia.Projector.Service.Execution
{
    using System;
    using System.IO;

    internal class TempDirectory : IDisposable
    {
        /// <summary>
        /// Dots are removed, so an assembly named A.B.C gives the folder ABC.
        /// </summary>
        private static readonly string AssemblyName =
            typeof(TempDirectory).Assembly.GetName().Name.Replace(".", string.Empty);

        private bool disposed;

        public TempDirectory()
        {
            // Local time to the millisecond plus the managed thread id name the directory;
            // CreateDirectory leaves an existing directory in place.
            var timestamp =
                $"{DateTime.Now:yyyy-MM-dd_HH-mm-ss-fff}_{System.Threading.Thread.CurrentThread.ManagedThreadId}";

            this.Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), AssemblyName, timestamp);
            Directory.CreateDirectory(this.Path);
        }

        ~TempDirectory()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public string Path { get; }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                this.DeleteFailSafe();
            }

            this.disposed = true;
        }

        private void DeleteFailSafe()
        {
            try
            {
                Directory.Delete(this.Path, true);
            }
            catch (Exception)
            {
            }
        }
    }
}
