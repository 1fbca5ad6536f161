/*
 * Carries the culture before and after a change to event handlers; both are stored exactly as
 * given, null included.
 */
using System;
using System.Globalization;

namespace BelneVel.Common.ResourceAccess
{
    public class CultureChangedEventArgs : EventArgs
    {
        public CultureChangedEventArgs(CultureInfo oldCulture, CultureInfo newCulture)
        {
            this.OldCulture = oldCulture;
            this.NewCulture = newCulture;
        }

        public CultureInfo OldCulture { get; }

        public CultureInfo NewCulture { get; }
    }
}
