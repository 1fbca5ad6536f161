using SYRITIALib;
using System;
using System.Runtime.InteropServices;

namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Aif
{
    /// <summary>
    /// Wrapper for the SYRITIA IO groups of a resource.
    /// </summary>
    public class MpIoGroupsAccess : IDisposable
    {
        /// <summary>
        /// After Dispose this is null, so Count returns 0, GetGroup returns null and Create does
        /// nothing.
        /// </summary>
        private IoGroups ioGroups;
        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="MpIoGroupsAccess"/> class.
        /// </summary>
        /// <param name="resource">SYRITIA resource.</param>
        public MpIoGroupsAccess(Resource resource)
        {
            this.ioGroups = resource.IoGroups;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="MpIoGroupsAccess"/> class.
        /// </summary>
        ~MpIoGroupsAccess()
        {
            // The finalizer path also releases the COM collection, because Dispose(bool) does not
            // branch on the disposing flag.
            this.Dispose(false);
        }

        /// <summary>
        /// Gets the number of IO groups.
        /// </summary>
        public int Count
        {
            get
            {
                if (ioGroups == null)
                {
                    return 0;
                }

                return ioGroups.Count;
            }
        }

        /// <summary>
        /// Releases all resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets an IO group by its index.
        /// </summary>
        /// <param name="index">Index of the IO group.</param>
        /// <returns>The IO group.</returns>
        public IoGroup GetGroup(int index)
        {
            if (ioGroups == null)
            {
                return null;
            }

            // The returned COM object is not released here; it passes to the caller as is.
            return ioGroups.Item(index);
        }

        /// <summary>
        /// Creates an IO group.
        /// </summary>
        /// <param name="groupName">The name.</param>
        /// <param name="accessType">Type of the access.</param>
        /// <param name="length">The length of the IO group in Byte.</param>
        /// <param name="taskName">The task name.</param>
        /// <param name="startByte">The start byte.</param>
        /// <param name="comment">The comment.</param>
        /// <param name="segmentId">The segment id.</param>
        public void Create(
            string groupName,
            SyritiaIoGroupAccessType accessType,
            int length,
            string taskName,
            int startByte,
            string comment,
            int segmentId)
        {
            if (ioGroups == null)
            {
                return;
            }

            // The new group's COM object is released at once, because only its creation in the
            // project model is needed. Every argument besides the parameters is fixed.
            Marshal.ReleaseComObject(
                ioGroups.Create(
                    groupName,
                    accessType,
                    length,
                    "NGIODRV",
                    string.Empty,
                    taskName,
                    startByte,
                    comment,
                    SyritiaIoGroupDataType.SyritiaIoGroupNoInitType,
                    segmentId,
                    0,
                    0,
                    0));
        }

        /// <summary>
        /// Dispose the object.
        /// </summary>
        /// <param name="disposing">If disposing equals true, managed and unmanaged resources are disposed.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            // The flag is set before the release, so a second Dispose, or the finalizer after
            // Dispose, does nothing.
            disposed = true;

            if (this.ioGroups != null)
            {
                // FinalReleaseComObject drops every reference held by this runtime wrapper, so
                // other managed references to the same wrapper then fail with
                // InvalidComObjectException.
                Marshal.FinalReleaseComObject(this.ioGroups);
            }

            this.ioGroups = null;
        }
    }
}
