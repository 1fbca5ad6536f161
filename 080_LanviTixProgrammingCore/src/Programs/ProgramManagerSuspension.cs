/*
 * Keeps a component and its KRL file system while a program manager is suspended, and passes both
 * to the resume callback when the instance is disposed.
 */
using System;
using BelneVel.Krl2.Io;
using TelveVo.Create3D;

#nullable enable

namespace LanviTix.ProgrammingCore.Programs
{
    internal class ProgramManagerSuspension : IDisposable
    {
        private readonly Action<ISimComponent, IKrlFileSystem> onResume;
        /// <summary>
        /// Set on the first Dispose so the resume callback runs at most once; later calls do
        /// nothing.
        /// </summary>
        private bool disposed;

        public ProgramManagerSuspension(ISimComponent component, IKrlFileSystem fileSystem, Action<ISimComponent, IKrlFileSystem> onResume)
        {
            this.onResume = onResume ?? throw new ArgumentNullException(nameof(onResume));
            this.Component = component ?? throw new ArgumentNullException(nameof(component));
            this.FileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        public ISimComponent Component { get; }

        public IKrlFileSystem FileSystem { get; }

        protected virtual void Dispose(bool disposing)
        {
            // A call with disposing false marks the instance disposed without resuming.
            if (!disposed && disposing)
                onResume(this.Component, this.FileSystem);

            disposed = true;
        }
    }
}
