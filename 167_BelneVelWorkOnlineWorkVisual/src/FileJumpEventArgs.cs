/*
 * Carries the destination Uri of a requested file jump to JumpRequested handlers.
 */
using System;

namespace BelneVel.WorkOnlineWorkVisual
{
    public class FileJumpEventArgs : EventArgs
    {
        public FileJumpEventArgs(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; set; }
    }
}
