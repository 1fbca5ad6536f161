/*
 * Checks whether a URI names an archive file and, when asked to jump there, raises JumpRequested
 * with that URI so subscribers can act on it. CanJump and JumpTo use the same test: first on the
 * URI as given, then on a relative URI built by removing "filejump:" and any leading slashes.
 */
using System;
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.AtomsServices.Commands;

namespace BelneVel.TreeViews.StructureProviders
{
    class FileJumpEventArgs : EventArgs
    {
        public FileJumpEventArgs(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; set; }
    }

    class FileJumpResolver : SyritiaComponent, IJumpResolver
    {
        public event EventHandler<FileJumpEventArgs> JumpRequested;

        /// <summary>
        /// Returns true if the URI names an archive file, either as given or in its rewritten
        /// relative form.
        /// </summary>
        public bool CanJump(Uri destination)
        {
            bool isArchiveFileUri = ExternalFilesUtilities.IsArchiveFileUri(destination);

            if (!isArchiveFileUri)
            {
                isArchiveFileUri = Uri.TryCreate(destination.OriginalString.Replace("filejump:", string.Empty).TrimStart('/'), UriKind.Relative, out destination)
                    && ExternalFilesUtilities.IsArchiveFileUri(destination);
            }

            return isArchiveFileUri;
        }

        public void JumpTo(Uri destination, object tag)
        {
            bool isArchiveFileUri = ExternalFilesUtilities.IsArchiveFileUri(destination);

            if (!isArchiveFileUri)
            {
                // If this rewrite succeeds, subscribers receive the rewritten relative URI, not
                // the original one.
                isArchiveFileUri = Uri.TryCreate(destination.OriginalString.Replace("filejump:", string.Empty).TrimStart('/'), UriKind.Relative, out destination)
                    && ExternalFilesUtilities.IsArchiveFileUri(destination);
            }

            if (!isArchiveFileUri)
            {
                // URIs that fail both tests are dropped without raising the event.
                return;
            }

            this.RaiseJumpRequested(destination);
        }

        protected virtual void RaiseJumpRequested(Uri uri)
        {
            // Copying the delegate to a local makes the null check and the call use the same
            // subscriber list.
            EventHandler<FileJumpEventArgs> handler = this.JumpRequested;

            if (handler != null)
            {
                handler(this, new FileJumpEventArgs(uri));
            }
        }
    }
}
