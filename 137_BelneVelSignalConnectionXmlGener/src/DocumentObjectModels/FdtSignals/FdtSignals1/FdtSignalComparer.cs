/*
 * Orders FdtSignal entries by Driver, then Instance, both compared ordinally, then BitOffset; for
 * example, equal Driver and Instance with offsets 8 and 16 put 8 first, and Driver "B" sorts
 * before "a" because ordinal comparison uses character codes.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.FdtSignals.FdtSignals1
{
    /// <summary>
    /// Descibes a comparer class
    /// </summary>
    internal class FdtSignalComparer : IComparer<FdtSignal>
    {
        #region IComparer<FdtSignal>

        public int Compare(FdtSignal x, FdtSignal y)
        {
            int compareDriver = string.Compare(x.Driver, y.Driver, StringComparison.Ordinal);
            if (compareDriver != 0)
            {
                return compareDriver;
            }

            int compareInstance = string.Compare(x.Instance, y.Instance, StringComparison.Ordinal);
            if (compareInstance != 0)
            {
                return compareInstance;
            }

            return x.BitOffset.CompareTo(y.BitOffset);
        }
        
        #endregion
    }
}
