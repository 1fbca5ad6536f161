/*
 * Sorts IoSubsystem records by SLOT read as an integer, with null or empty slots first. For
 * example, "", "2" and "10" sort in that order, and non-numeric SLOT text makes int.Parse throw
 * FormatException.
 */
using System.Collections.Generic;

namespace BelneVel.SignalConnection.ImportExportWizards.SimaticManager
{
    internal class IoSubsystemComparer : IComparer<IoSubsystem>
    {
        public int Compare(IoSubsystem x, IoSubsystem y)
        {
            if (string.IsNullOrEmpty(x.SLOT) && string.IsNullOrEmpty(y.SLOT))
            {
                return 0;
            }
            if (string.IsNullOrEmpty(x.SLOT))
            {
                return -1;
            }
            if (string.IsNullOrEmpty(y.SLOT))
            {
                return 1;
            }
            return int.Parse(x.SLOT).CompareTo(int.Parse(y.SLOT));
        }
    }
}
