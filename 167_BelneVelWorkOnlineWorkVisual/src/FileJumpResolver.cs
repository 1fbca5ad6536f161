/*
 * Accepts jump destinations that parse as file Uris and raises JumpRequested for subscribers to
 * perform the jump. A destination passes if it parses directly, or if it parses after removing a
 * "filejump:" prefix and leading slashes. CanJump and JumpTo use the same two-step test.
 */
using System;
using Syritia.Components;
using Syritia.UIFramework;
using JetBrains.Annotations;

namespace BelneVel.WorkOnlineWorkVisual
{
    public class FileJumpResolver : SyritiaComponent, IJumpResolver
    {
        public event EventHandler<FileJumpEventArgs> JumpRequested;

        public void JumpTo(Uri destination, object tag)
        {           
            var isFileAddress = IsRepositoryFilePath(destination.OriginalString);

            // Retry without the "filejump:" prefix
            if (!isFileAddress)
            {
                isFileAddress = IsRepositoryFilePath(destination.OriginalString.Replace("filejump:", string.Empty).TrimStart('/'));
            }

            if (!isFileAddress)
                return;

            // Handlers receive the original destination, with the prefix still in place, not the
            // stripped text.
            RaiseJumpRequested(destination);
        }

        public bool CanJump(Uri destination)
        {
            var isFilePath = IsRepositoryFilePath(destination.OriginalString);

            // Retry without the "filejump:" prefix
            if (!isFilePath)         
            {
                isFilePath = IsRepositoryFilePath(destination.OriginalString.Replace("filejump:", string.Empty).TrimStart('/'));
            }

            return isFilePath;
        }

        protected virtual void RaiseJumpRequested([NotNull] Uri e)
        {
            JumpRequested?.Invoke(this, new FileJumpEventArgs(e));
        }

        private static bool IsRepositoryFilePath(string filePath)
        {
            if (filePath == null) return false;

            try
            {
                // A relative path or any text that is not an absolute URI makes the constructor
                // throw UriFormatException, which is mapped to false.
                var address = new Uri(filePath);
                return address.IsFile;
            }
            catch (UriFormatException)
            {
                return false;
            }
        }
    }
}
