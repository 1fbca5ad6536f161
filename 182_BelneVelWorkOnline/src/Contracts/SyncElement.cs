/*
 * Result of synchronizing one element: its type, its local path and whether it succeeded.
 */
using System.Diagnostics;

namespace BelneVel.WorkOnline.Contracts
{
    [DebuggerDisplay("{Type}: {LocalPath} (Successfull={Successfull})")]
    public class SyncElement
    {
        public ElementType Type { get; set; }

        public string LocalPath { get; set; }

        public bool Successfull { get; set; }
    }
}
