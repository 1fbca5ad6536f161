/*
 * Event data that names the deleted update job only by its id string, which is fixed at
 * construction.
 */
using System;

namespace BelneVel.Update.Core
{
    public class UpdateJobDeletedEventArgs : EventArgs
    {
        public UpdateJobDeletedEventArgs(string jobId)
        {
            JobId = jobId;
        }

        public string JobId { get; }
    }
}
