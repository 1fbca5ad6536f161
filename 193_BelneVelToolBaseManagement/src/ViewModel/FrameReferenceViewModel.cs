using System;

using Syritia.ObjectStore.Model;

using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.ToolBaseManagement.ViewModel
{
    /// <summary>
    /// The FrameReferenceViewModel represents an IFrameTcpBaseReference
    /// </summary>
    public class FrameReferenceViewModel : CoreUtil.Windows.NotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Null after Dispose; DisplayName then returns an empty string.
        /// </summary>
        IFrameTcpBaseReference frameReference;
        bool disposed;

        /// <summary>
        /// The view model subscribes to the reference's events; Dispose must be called, or the
        /// reference keeps this object alive.
        /// </summary>
        public FrameReferenceViewModel(IFrameTcpBaseReference frameReference)
        {
            this.frameReference = frameReference;
            frameReference.ObjectChanged += OnFrameReferenceChanged;
        }

        /// <summary>
        /// Releases the unmanaged resources used by an instance of the <see cref="FrameReferenceViewModel"/> class and optionally releases the managed resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public string DisplayName
        {
            get
            {
                if (frameReference != null)
                {
                    return frameReference.DisplayName;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources;
        /// <c>false</c> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!disposed)
            {
                // If disposing equals true, dispose all managed
                // and unmanaged resources.
                if (disposing)
                {
                    // Unsubscribing needs the reference, so it is nulled only afterwards.
                    frameReference.ObjectChanged -= OnFrameReferenceChanged;
                    frameReference = null;
                }
            }
            disposed = true;
        }

        void OnFrameReferenceChanged(object sender, ObjectChangedEventArgs e)
        {
            FirePropertyChanged(() => DisplayName);
        }
    }
}
