/*
 * Carries the details of a failure while loading a package at a path: the path, the provider that
 * was involved, the exception and a continuation mode that a handler may change unless the
 * exception was a PathTooLongException.
 */
using System;
using System.IO;

namespace BelneVel.Update.PackageUtils
{
    public class PackageLoadingErrorEventArgs : EventArgs
    {
        private ContinuationMode continuationMode;

        public PackageLoadingErrorEventArgs(string path, IPackageProvider provider, Exception exception,
            ContinuationMode continuationMode)
        {
            Path = path ?? throw new ArgumentNullException(nameof(path));
            Provider = provider;
            Exception = exception;
            ContinuationMode = continuationMode;

            // Fixed at construction, so for a PathTooLongException the mode passed in stays final
            // and any later setter call throws InvalidOperationException.
            IsContinuationModeReadonly = Exception is PathTooLongException;
        }

        public bool IsContinuationModeReadonly { get; }

        public ContinuationMode ContinuationMode
        {
            get => continuationMode;
            set
            {
                if (IsContinuationModeReadonly) throw new InvalidOperationException("Continuation mode is read only");
                continuationMode = value;
            }
        }

        public Exception Exception { get; }

        public string Path { get; }

        public IPackageProvider Provider { get; }
    }
}
