/*
 * Event data carrying a single name string.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.UpdateManager.BundleManagement
{
    [ExcludeFromCodeCoverage]
    public class NameEventArgs : EventArgs
    {
        public NameEventArgs(string name) => Name = name;

        public string Name { get; }
    }
}
