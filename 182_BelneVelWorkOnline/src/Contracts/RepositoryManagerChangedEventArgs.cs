/*
 * Event data naming the file repository that changed; the constructor sets the reference and it
 * cannot be changed afterwards.
 */
using System;

namespace BelneVel.WorkOnline.Contracts
{
    public class RepositoryManagerChangedEventArgs : EventArgs
    {
        public RepositoryManagerChangedEventArgs(IFileRepository fileRepository)
        {
            this.ChangedFileRepository = fileRepository;
        }

        public IFileRepository ChangedFileRepository { get; private set; }
    }
}
