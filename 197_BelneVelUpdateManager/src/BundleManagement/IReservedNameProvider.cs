/*
 * Anything that can list the names it currently holds reserved.
 */
using System.Collections.Generic;

namespace BelneVel.UpdateManager.BundleManagement
{
    public interface IReservedNameProvider
    {
        IEnumerable<string> GetReservedNames();
    }
}
