using System.Collections.Generic;
using BelneVel.SignalConnection.KrcIoAdapter.Merge.Contracts;

namespace BelneVel.SignalConnection.KrcIoAdapter.Merge.Interfaces
{
    /// <summary>
    /// This factory provides all the different merge managers available for plc and fdt merging.
    /// </summary>
    public interface IPlcMergeManagerFactory
    {
        /// <summary>
        /// Provides all merge managers.
        /// </summary>
        /// <returns>Dictionary with all supported PlcMergeManagers.</returns>
        IDictionary<ManagerType, IPlcMergeManager> GetMergeManagers();
    }
}
