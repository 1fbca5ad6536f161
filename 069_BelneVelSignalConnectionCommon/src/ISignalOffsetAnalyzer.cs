using System.Collections.Generic;
using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Handles new Signal Offset calculation for some DTM's, since actual Signal Offset ist not correct there
    /// </summary>
    public interface ISignalOffsetAnalyzer
    {
        /// <summary>
        /// Analyzes and corrects and checks if problems occured
        /// </summary>
        /// <param name="fdtSignals">Signals to check</param>
        /// <param name="errorMessages">Returned error messages about problems, empty list if no problems are found and all Signal Offsets are correct</param>
        /// <returns>return true if some signal Offsets has been calculated (fixed) again</returns>
        bool CheckSignalsOffsets(IEnumerable<IFieldbusSignal> fdtSignals, out List<string> errorMessages);
    }
}
