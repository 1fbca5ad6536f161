/*
 * Looks up a signal name from a signal type and a total bit offset; the result may be null.
 */
using JetBrains.Annotations;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;

namespace BelneVel.Dtms.Profinet.SignalNameProvider
{
    public interface IProfinetSignalNameProvider
    {
        [CanBeNull]
        string GetSignalName(signalType signalType, long totalBitOffset);
    }
}
