/*
 * Event data carrying a default name that handlers can read or set.
 */
using System;

namespace BelneVel.WorkOnline.Contracts
{
    public class DefaultNameProviderEventArgs : EventArgs
    {
        public string DefaultName { get; set; }
    }
}
