/*
 * Carries a single target change: the affected file or directory info and whether it was added,
 * deleted or changed.
 */
using System;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.OnlineServices
{
    public class TargetFileSystemEventArgs : EventArgs
    {
        public TargetFileSystemEventArgs(TargetInfo targetInfo, TargetChangeType type)
        {
            TargetInfo = targetInfo;
            Type = type;
        }

        public TargetInfo TargetInfo { get; private set; }

        public TargetChangeType Type { get; set; }
    }
}
