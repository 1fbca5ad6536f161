/*
 * Declares queries and commands for splitting IIOSignal instances into parts.
 */
using Syritia.SignalConnection;
using System.Collections.Generic;

namespace BelneVel.SignalConnection.Common.KrcSpecific
{
    public interface ISignalSplitter
    {
        bool IsSignalSplittable(IIOSignal signal);
        bool IsSplittedSignal(IIOSignal signal);
        IEnumerable<IIOSignal> GetSplitParts(IIOSignal signal);

        /// <summary>
        /// These return nothing, so outcomes are seen only through the query members above.
        /// </summary>
        void Split(IIOSignal signal);
        void Unsplit(IIOSignal signal);
    }
}
